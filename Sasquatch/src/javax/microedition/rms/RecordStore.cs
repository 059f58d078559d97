using System;
using System.Text;
using System.IO;

namespace javax.microedition.rms
{
    /// <summary>
    /// Holds records in memory as byte arrays, indexed from zero by record ID. The file is 64 Int32
    /// end offsets (256 bytes, in BitConverter byte order) followed by the record bytes back to
    /// back.
    /// </summary>
    public class RecordStore
    {
        static FileStream fs;
        byte[] dat;
        int[] header;
        java.util.Vector db;
        /// <summary>
        /// Static, so it holds the name of whichever store was constructed last; storeName is per
        /// instance.
        /// </summary>
        static string recordStoreName;
        string storeName;

        public RecordStore(string StoreName){
            recordStoreName = StoreName;
            storeName = StoreName;
            db = new java.util.Vector();
            header = new int[64];
            // A missing file gives an empty store; no file exists until closeRecordStore writes
            // one.
            if (!File.Exists(recordStoreName)) return;
            fs = File.Open(recordStoreName, FileMode.Open, FileAccess.Read);
            for (int i = 0; i < 64; i++)
            {
                byte[] tmp = new byte[4];
                fs.Read(tmp, 0, 4);
                int val = BitConverter.ToInt32(tmp,0);
                header[i] = val;
            }

            int addr = 256;
            foreach (int val in header)
            {
                // A written entry is always at least 256, so zero can only mark the end of the
                // list.
                if (val == 0) break;
                // An entry equal to the previous end reads back as an empty, deleted record.
                byte[] buffer = new byte[val - addr];
                fs.Read(buffer, 0, val - addr);
                db.addElement(buffer);
                addr = val;
            }
            fs.Close();
        }
        //Adds a new record to the record store.
        public int addRecord(byte[] data, int offset, int numBytes){
            // Only 64 header slots exist, so a 65th record could never be saved.
            if (db.size() >= header.Length) throw new InvalidOperationException("record store full: " + header.Length + " records");
            byte[] record = new byte[numBytes];
            Array.Copy(data, offset, record, 0, numBytes);
            return db.Add(record);
        }

        //Close a record store.
        public void closeRecordStore(){
            // Clearing first leaves every unused slot at zero, which the reader treats as the end.
            Array.Clear(header, 0, header.Length);
            int index = 0;
            int last = 0;
            //calculate header
            foreach (byte[] curr in db)
            {
                // Records of 10 and 5 bytes give entries 266 and 271, the absolute file offsets
                // just past each record.
                header[index] = curr.Length + last + 256;
                last += curr.Length;
                index++;
            }
            // FileMode.Create truncates, so the whole store is rewritten on each close.
            fs = File.Open(storeName, FileMode.Create, FileAccess.ReadWrite);
            try
            {
                //write header
                int addr=0;
                foreach(int val in header)
                {
                    byte[] out_header = BitConverter.GetBytes(val);
                    fs.Write(out_header, 0, 4);
                    addr += 4;
                }
            
                //write content
                foreach (byte[] curr in db)
                {
                    fs.Write(curr, 0, curr.Length);
                }
            }
            finally
            {
                fs.Close();
            }
        }

        //Deletes the record from the record store; its ID stays taken, by an empty record.
        public void deleteRecord(int recordId){
            db.setElementAt(new byte[0], recordId);
        }

        public static void deleteRecordStore(string recordStoreName){ File.Delete(recordStoreName); }

        //Returns the current time, in the format used by System.currentTimeMillis().
        public long getLastModified(){
            return java.lang.system.currentTimeMillis();
        }

        //Returns the name for this record store.
        public string getName(){
            return storeName;
        }

        //Returns the record ID which will be assigned to the next record added to this record store.
        public int getNextRecordID(){
            // Records are never removed from the list, so the next ID always equals the count.
            return db.size();
        }

        //Returns the number of records currently in this record store.
        public int getNumRecords(){
            return db.size();
        }

        //Returns a copy of the data stored in the given record.
        public byte[] getRecord(int recordId){
            // A clone, so changes made by the caller do not reach the stored record.
            return (byte[])((byte[])db.elementAt(recordId)).Clone();
        }

        /// <summary>
        /// The buffer needs record.Length bytes free from offset, else Array.Copy throws; returns
        /// the number of bytes copied.
        /// </summary>
        public int getRecord(int recordId, byte[] buffer, int offset){
            byte[] record = (byte[])db.elementAt(recordId);
            Array.Copy(record, 0, buffer, offset, record.Length);
            return record.Length;
        }

        //Returns the size (in bytes) of the given record.
        public int getRecordSize(int recordId){
            return ((byte[])db.elementAt(recordId)).GetLength(0);
        }

        //Returns the amount of space, in bytes, that the record store occupies.
        public int getSize(){
            // Fixed figures, not measured from the file.
            return 5120;
        }

        //get space available
        public int getSizeAvailable(){
            return 10240;
        }

        //Returns the version of this record store.
        public int getVersion(){
            return 1;
        }

        //Returns an array of the names of record stores owned by the MIDlet suite.
        static string[] listRecordStores(){
            string[] names = new string[1];
            names[0] = recordStoreName;
            return names;
        }

        //Open a record store associated with the given MIDlet suite.
        public static RecordStore openRecordStore(string recordStoreName, bool createIfNecessary){
            // Without createIfNecessary a missing file throws rather than yielding an empty store.
            if (!createIfNecessary && !File.Exists(recordStoreName)) throw new FileNotFoundException("record store not found: " + recordStoreName);
            return new RecordStore(recordStoreName);
        }

        //Open a record store associated with the given MIDlet suite.
        public static RecordStore openRecordStore(string recordStoreName, bool createIfNecessary, int authmode, bool writable){
            if (!createIfNecessary && !File.Exists(recordStoreName)) throw new FileNotFoundException("record store not found: " + recordStoreName);
            return new RecordStore(recordStoreName);
        }

        //Open a record store associated with the named MIDlet suite.
        public static RecordStore openRecordStore(string recordStoreName, string vendorName, string suiteName){
            return new RecordStore(recordStoreName);
        }

        private void setMode(int authmode, bool writable)
        {
        }

        //Sets the data in the given record.
        public void setRecord(int recordId, byte[] newData, int offset, int numBytes){
            byte[] record = new byte[numBytes];
            Array.Copy(newData, offset, record, 0, numBytes);
            db.setElementAt(record, recordId);
        }
    }
}
