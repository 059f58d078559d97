using System;

namespace java.util
{
   // Summary:
   //     Represents a last-in-first-out stack of objects.
   public class Stack : Vector {
        /// <summary>
        /// Appends to the end of the list, so the top of the stack is the last element. Returns the
        /// pushed object.
        /// </summary>
        public Object push(Object ob) { addElement(ob); return ob; }
   } 
} 
