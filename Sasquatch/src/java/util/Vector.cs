/*
 * Gives ArrayList the method names of a Java Vector so ported code can call them unchanged.
 * elementAt returns null for an index at or past the end instead of throwing. setSize truncates or
 * pads with nulls: 5 items resized to 3 drops the last two, and resized to 7 appends two nulls.
 */
using System;
using System.Collections;

namespace java.util
{
   // Summary:
   //     Represents a dynamically resizable array of objects.
   public class Vector : ArrayList {
        public Vector() { 

        }
        public void addElement(Object ob) { Add(ob); }
        public void insertElementAt(Object ob, int p) { Insert(p, ob); }
        public void setElementAt(Object ob, int p) {  RemoveAt(p);  Insert(p, ob); }
        public void removeElement(Object ob) { Remove(ob); }
        public void removeElementAt(int p) { RemoveAt(p); }
        public Object elementAt(int p) { if (p >= this.Count) { return null; } return this[p]; }
        public int size() { return this.Count; }
        public void setSize(int v) { if (v < Count) RemoveRange(v, Count - v); while (Count < v) Add(null); TrimToSize(); }
        public void removeAllElements() { Clear(); }
        public bool isEmpty() { if (this.Count == 0) { return true; } else { return false; } }
        public bool empty() { return isEmpty(); }
        public bool contains(Object o) { return Contains(o); }
    } 
} 
