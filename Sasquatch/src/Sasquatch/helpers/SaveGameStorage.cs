/*
 * Persists a SaveGame object as XML through the XNA storage APIs. initStorage is called repeatedly
 * until it returns true: it opens the storage-device selector for a signed-in player and later
 * collects the chosen device. Only after that do Load and Save touch files, and both build the
 * same path, the container's title name followed by " SaveData.xml". The device and title are
 * static, so once one instance has a device every instance reports success and reads the same
 * file.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace Sasquatch.helpers
{
    public class SaveGameStorage
    {
        // Shared in Debug mode.
        static StorageDevice device;
        /// <summary>
        /// Overwritten on every initStorage call, even after a device has been chosen.
        /// </summary>
        static string titleName;

        // setup things that the save game requires.
        private IAsyncResult result;
        private object stateobj;
        /// <summary>
        /// Together with selectiondone, this limits the selector to one showing per instance. A
        /// cancelled selection leaves device null, and later calls then return false without asking
        /// again.
        /// </summary>
        private bool GameSaveRequested = false;
        private bool state_inited = false;
        private bool state_loaded = false;
        private bool state_enabled = false;
        private bool selectiondone = false;

        public void Save(SaveGame sg)
        {
            // Without a connected device the save is silently dropped.
            if ((device == null) || !(device.IsConnected)) return;

            StorageContainer container = null;

            try
            {
                container = device.OpenContainer(titleName);
            }
            catch (Exception e)
            {
                Debug.WriteLine("OpenContainer Exception: " + e);
                return;
            }

            try
            {
                string filePath = Path.Combine(container.Path, container.TitleName + " SaveData.xml");
                // FileMode.Create truncates any earlier save. The finally block disposes the
                // container even if serialization throws, and that exception still reaches the
                // caller.
                using (FileStream file = File.Open(filePath, FileMode.Create))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(SaveGame));

                    serializer.Serialize(file, sg);

                    file.Flush();
                }
            }
            finally
            {
                container.Dispose();
            }
        }

        public bool isInited() { return state_inited; }
        public bool isLoaded() { return state_loaded; }
        public bool isEnabled() { return state_enabled; }

        public void setEnabled(bool en) { state_enabled = en; }

        public bool initStorage(PlayerIndex P, string title)
        {
            titleName = title;

            bool doneselect = false;

            // Returns early once any instance holds a device; titleName has already been updated
            // above.
            if (device != null) return true;

            bool isSignedIn = false;

            foreach (SignedInGamer player in Gamer.SignedInGamers)
            {
                if (player.PlayerIndex == P) isSignedIn = true;
            }

            if (!isSignedIn)
            {
                Debug.WriteLine("Player 1 isn't signed. Skip initStorage");
                return false;
            }

            // can ask the user to select a storage device.
            if (!Guide.IsVisible && !GameSaveRequested)
            {
                GameSaveRequested = true;
                result = Guide.BeginShowStorageDeviceSelector(P, null, null);
            }

            if ((!selectiondone) && GameSaveRequested)
            {
                // The selector completes asynchronously, so until the user answers, this call
                // falls through and returns false.
                if (result.IsCompleted == true)
                {
                    device = Guide.EndShowStorageDeviceSelector(result);

                    if (device == null)
                    {
                        Debug.WriteLine("No device selected or device is null");
                    }
                    else
                    {
                        Debug.WriteLine("Device is OK");
                        doneselect = true;
                    }
                    selectiondone = true;
                }

            }

            state_inited = doneselect;
            return doneselect;
        }

        public SaveGame Load()
        {
            // This default is returned when there is no connected device, and state_loaded is
            // still set in that case.
            SaveGame sg = new SaveGame();

            if (device == null) { Debug.WriteLine("Load failure: Device is null"); }
            else { Debug.WriteLine("Load: Device is found"); }

            if ((device != null) && (device.IsConnected))
            {
                StorageContainer container = device.OpenContainer(titleName);

                string filePath = Path.Combine(container.Path, container.TitleName + " SaveData.xml");

                // A missing file is replaced by a saved default. The container is disposed first
                // because Save opens its own.
                if (!File.Exists(filePath))
                {
                    container.Dispose();
                    Save(sg);
                    state_loaded = true;
                    return sg;
                }

                FileStream file = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Read);
                XmlSerializer serializer = new XmlSerializer(typeof(SaveGame));


                try
                {
                    sg = (SaveGame)serializer.Deserialize(file);
                }
                catch (Exception E)
                {
                    // Unreadable XML causes the whole container to be deleted, not just this file,
                    // and a fresh default is then written in its place.
                    Debug.WriteLine("Error loading savegame! - E=" + E);
                    file.Close();

                    // Something is wrong with the file - KILL it
                    container.Delete();
                    container.Dispose();

                    Save(sg);
                    state_loaded = true;
                    return sg;

                }

                file.Close();
                container.Dispose();
            }

            state_loaded = true;
            return sg;
        }
    }
}
