/*
 * Tests the library's own pieces directly: the record store, threads, vectors, resource streams,
 * save-game storage, images, tiled layers, sprites, particles, nested drawing buffers with and
 * without bloom, and the zoom and title effects. Tests that need the graphics device run their
 * body on the game thread through the fixture's Do; the rest run on the test thread. Files go into
 * fresh temporary folders from Temp. Tests that change shared settings, such as the storage root,
 * the fx component or the drawing colour, leave them pointing somewhere usable at the end.
 */
using System;
using System.IO;
using javax.microedition.lcdui;
using javax.microedition.lcdui.game;
using javax.microedition.rms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Sasquatch.fx;
using Sasquatch.helpers;
using Sasquatch.helpers.effects;
using Xunit;
using Graphics = javax.microedition.lcdui.Graphics;
using Image = javax.microedition.lcdui.Image;

namespace CocktailParadise.Tests
{
    // Sasquatch's library calls that the app itself does not use
    [Collection("game")]
    public class LibraryTests
    {
        readonly GameFixture fx;
        public LibraryTests(GameFixture fx) { this.fx = fx; }

        /// <summary>
        /// A new, uniquely named folder under the system temp path, so runs do not share files.
        /// </summary>
        static string Temp()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cocktailparadise-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void RecordStoreWritesItsRecordsToAFileAndReadsThemBack()
        {
            // Two stores in separate files, to show that each store's records go to its own file.
            string file = Path.Combine(Temp(), "scores");
            string other = Path.Combine(Temp(), "names");
            RecordStore rs = RecordStore.openRecordStore(file, true);
            RecordStore names = RecordStore.openRecordStore(other, true);
            // Only the 3 bytes from offset 1, {1, 2, 3}, are stored; changing data afterwards must
            // not reach the stored record.
            byte[] data = { 7, 1, 2, 3, 7 };
            rs.addRecord(data, 1, 3);
            data[1] = 0;
            rs.addRecord(new byte[] { 9 }, 0, 1);
            rs.addRecord(new byte[] { 5 }, 0, 1);
            // Replaces record 2 with bytes 1 and 2 of the array, {6, 6}.
            rs.setRecord(2, new byte[] { 0, 6, 6 }, 1, 2);
            // Deleting record 1 keeps its slot: the store still has 3 records, and record 1 reads
            // back empty.
            rs.deleteRecord(1);
            // Writing into the array that getRecord returns must not change the store.
            rs.getRecord(0)[0] = 0;
            names.addRecord(new byte[] { 4 }, 0, 1);
            rs.closeRecordStore();
            names.closeRecordStore();

            rs = RecordStore.openRecordStore(file, false);
            Assert.Equal(3, rs.getNumRecords());
            Assert.Equal(new byte[] { 1, 2, 3 }, rs.getRecord(0));
            Assert.Equal(new byte[0], rs.getRecord(1));
            Assert.Equal(new byte[] { 6, 6 }, rs.getRecord(2));
            byte[] buffer = new byte[4];
            // This overload copies the record into the buffer from offset 1 and returns the byte
            // count, 3.
            Assert.Equal(3, rs.getRecord(0, buffer, 1));
            Assert.Equal(new byte[] { 0, 1, 2, 3 }, buffer);
            Assert.Equal(new byte[] { 4 }, RecordStore.openRecordStore(other, false).getRecord(0));

            // the header holds 64 records: a full store refuses the next one and still saves
            for (int i = 3; i < 64; i++) rs.addRecord(new byte[] { (byte)i }, 0, 1);
            // Records 0 to 63 fill the 64 slots, so the next add throws.
            Assert.Throws<InvalidOperationException>(() => rs.addRecord(new byte[] { 64 }, 0, 1));
            rs.closeRecordStore();
            // After reopening, record 63, the last one that fitted, reads back as {63}.
            Assert.Equal(new byte[] { 63 }, RecordStore.openRecordStore(file, false).getRecord(63));

            // Deleting the store removes its file.
            RecordStore.deleteRecordStore(file);
            Assert.False(File.Exists(file));
        }

        /// <summary>
        /// Records which managed thread ran it and signals when it is done.
        /// </summary>
        class Job : java.lang.Runnable
        {
            public int thread;
            public readonly System.Threading.ManualResetEventSlim done = new System.Threading.ManualResetEventSlim();
            public void run() { thread = Environment.CurrentManagedThreadId; done.Set(); }
        }

        /// <summary>
        /// A Thread subclass that overrides run, the other way to give a thread its work.
        /// </summary>
        class Worker : java.lang.Thread
        {
            public readonly Job job = new Job();
            public override void run() { job.run(); }
        }

        [Fact]
        public void ThreadsRunOnTheirOwnThreadVectorsResizeAndResourceStreamsReadTheFile()
        {
            var job = new Job();
            // start, not run, so the job runs on a new thread; the asserts below check that its
            // thread id differs from the test's.
            new java.lang.Thread(job).start();
            var worker = new Worker();
            worker.start();
            Assert.True(job.done.Wait(5000));
            Assert.True(worker.job.done.Wait(5000));
            Assert.NotEqual(Environment.CurrentManagedThreadId, job.thread);
            Assert.NotEqual(Environment.CurrentManagedThreadId, worker.job.thread);

            var v = new java.util.Vector();
            v.addElement("a"); v.addElement("b"); v.addElement("c");
            // setSize drops the tail when shrinking and pads with null when growing.
            v.setSize(2);
            Assert.Equal(new object[] { "a", "b" }, v.ToArray());
            v.setSize(3);
            Assert.Equal(new object[] { "a", "b", null }, v.ToArray());

            string file = Path.Combine(Temp(), "res.bin");
            File.WriteAllBytes(file, new byte[] { 3, 1, 4 });
            // Here getResourceAsStream takes a file path; asked for 4 bytes, it reads the 3 that
            // exist and leaves the fourth slot 0.
            using (var stream = java.io.InputStream.getResourceAsStream(file))
            {
                byte[] read = new byte[4];
                Assert.Equal(3, stream.Read(read, 0, 4));
                Assert.Equal(new byte[] { 3, 1, 4, 0 }, read);
            }
        }

        [Fact]
        public void SaveGameStorageSavesAndLoadsASaveGameInTheContainerFolder()
        {
            // Points storage at a fresh temp folder; the container is a folder named after the
            // title under RootPath.
            StorageDevice.RootPath = Temp();
            var storage = new SaveGameStorage();
            Assert.True(storage.initStorage(PlayerIndex.One, "Cocktail Paradise"));
            var sg = new SaveGame { Name = "bar", somedata = "mojito", Date = new DateTime(2009, 5, 1), lastLevelPlayed = 3, lastModePlayed = 1, lastevelPointsGained = 250 };
            storage.Save(sg);
            // The save file is named after the title, with " SaveData.xml" appended.
            Assert.True(File.Exists(Path.Combine(StorageDevice.RootPath, "Cocktail Paradise", "Cocktail Paradise SaveData.xml")));

            // A new SaveGameStorage loads what the first one saved, so the data comes back from
            // the file.
            SaveGame back = new SaveGameStorage().Load();
            Assert.Equal("bar", back.Name);
            Assert.Equal("mojito", back.somedata);
            Assert.Equal(sg.Date, back.Date);
            Assert.Equal(3, back.lastLevelPlayed);
            Assert.Equal(1, back.lastModePlayed);
            Assert.Equal(250, back.lastevelPointsGained);

            // the game keeps what it loads; a store it cannot reach is a failure, not an exception
            fx.Do(g =>
            {
                // loadSavedGame keeps the loaded game in the game's sg field.
                Assert.True(g.loadSavedGame());
                Assert.Equal("mojito", Priv.get<SaveGame>(g, "sg").somedata);
                string file = Path.Combine(Temp(), "file");
                File.WriteAllText(file, "");
                // A folder cannot be made below a plain file, so the store cannot be reached and
                // loadSavedGame must answer false.
                StorageDevice.RootPath = Path.Combine(file, "saves");
                Assert.False(g.loadSavedGame());
            });
            // Leaves RootPath on a temp folder, so later saves do not touch the user's local
            // application data.
            StorageDevice.RootPath = Temp();
        }

        [Fact]
        public void ImageOfAnAssetHasItsSizeAndOfAMissingOneIsNull()
        {
            fx.Do(g =>
            {
                // This asset name is not in the content, so the answer is null.
                Assert.Null(Image.createImage("recipes/POPULAR/mojito"));
                Image img = Image.createImage("recipes/noimage");
                // The asset recipes/noimage is 300 by 300.
                Assert.Equal(300, img.getWidth());
                Assert.Equal(300, img.getHeight());
                // The same size, colour and alpha give back the cached instance.
                Assert.Same(Image.createImage(2, 2, 0xFF0000, 255), Image.createImage(2, 2, 0xFF0000, 255));
            });
        }

        [Fact]
        public void TiledLayerCellsFillsAndPriorities()
        {
            fx.Do(g =>
            {
                // 4 columns by 3 rows of 16-pixel cells over a 32 by 16 tileset, which holds tiles
                // 1 and 2; cells start at 0.
                var layer = new XTiledLayer(4, 3, Image.createImage(32, 16, 0xFFFFFF, 255), 16, 16);
                // Columns 1 to 2 and rows 1 to 2 get tile 5.
                layer.fillCells(1, 1, 2, 2, 5);
                layer.setCell(0, 0, 2);
                Assert.Equal(5, layer.getCell(2, 2));
                Assert.Equal(2, layer.getCell(0, 0));
                Assert.Equal(0, layer.getCell(3, 0));
                // A column past the last one answers 0 instead of throwing.
                Assert.Equal(0, layer.getCell(4, 0));
                // Every cell holding tile 5 gets priority 7; cell (0, 0), which holds tile 2,
                // keeps 0.
                layer.setTilePriority(5, 7);
                Assert.Equal(7, layer.priority[1, 2]);
                Assert.Equal(0, layer.priority[0, 0]);
                // The width is columns times cell width: 4 * 16 = 64.
                Assert.Equal(64, layer.getWidth());
            });
        }

        [Fact]
        public void TiledLayerAnimatesTheSecondRowWithoutTouchingItsSequence()
        {
            fx.Do(g =>
            {
                Graphics gr = Priv.get<Graphics>(g, "graphics");
                // One column and two rows over a 48-pixel tileset, which holds three tiles.
                var layer = new TiledLayer(1, 2, Image.createImage(48, 16, 0xFFFFFF, 255), 16, 16);
                layer.fillCells(0, 0, 1, 2, 1);
                layer.setTilePriority(1, 1);
                layer.setAnimatedTile(1, new byte[] { 3, 2 });
                // paint draws through the sprite batch, so both calls run between Begin and End.
                gr.getSpriteBatch().Begin();
                layer.paint(gr);
                layer.paint(gr);
                gr.getSpriteBatch().End();
                // The stored entry starts with 1, followed by the given sequence, and two paints
                // must leave it unchanged.
                Assert.Equal(new byte[] { 1, 3, 2 }, (byte[])Priv.get<java.util.Stack>(layer, "animatedTiles").elementAt(0));
            });
        }

        [Fact]
        public void NestedBuffersKeepTheParentsDrawingAndTheirOwnWithOrWithoutBloom()
        {
            fx.Do(g =>
            {
                Graphics gr = Priv.get<Graphics>(g, "graphics");
                // Draws into the game's first back target so the pixels can be read back.
                RenderTarget2D target = Priv.get<RenderTarget2D[]>(g, "backTarget")[0];
                Color[] pixels = new Color[target.Width * target.Height];
                foreach (bool bloom in new[] { false, true })
                {
                    // The first pass runs with no fx component, the second with a BloomComponent;
                    // both must give the same pixels.
                    Graphics.setFX(bloom ? new BloomComponent(g) : null);
                    g.GraphicsDevice.SetRenderTarget(target);
                    g.GraphicsDevice.Clear(Color.Transparent);
                    gr.getSpriteBatch().Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                    gr.setColor(0xFF0000);
                    gr.fillRect(0, 0, 10, 10);
                    // Drawing now goes to a nested buffer, which takes the blue square.
                    // releaseBuffer(1f) puts the buffer back over the parent, and the parent must
                    // still hold the red square.
                    gr.paintOnBuffer();
                    gr.setColor(0x0000FF);
                    gr.fillRect(20, 0, 10, 10);
                    gr.releaseBuffer(1f);
                    gr.getSpriteBatch().End();
                    g.GraphicsDevice.SetRenderTarget(null);
                    target.GetData(pixels);
                    // Pixel (5, 5) lies in the red square and pixel (25, 5) in the blue one.
                    Assert.Equal(Color.Red, pixels[5 * target.Width + 5]);
                    Assert.Equal(Color.Blue, pixels[5 * target.Width + 25]);
                }
                // Resets fx and the colour so later tests draw with the defaults.
                Graphics.setFX(null);
                gr.setColor(0xFFFFFF);
            });
        }

        [Fact]
        public void SpriteFramesWrapBothWays()
        {
            fx.Do(g =>
            {
                // A 40 by 10 image cut into 10 by 10 frames gives 4 frames.
                var s = new Sprite(Image.createImage(40, 10, 0xFFFFFF, 255), 10, 10);
                Assert.Equal(4, s.getRawFrameCount());
                // prevFrame from 0 wraps to the last frame, 3, and nextFrame from 3 wraps back to
                // 0.
                s.prevFrame();
                Assert.Equal(3, s.getFrame());
                s.nextFrame();
                Assert.Equal(0, s.getFrame());
                // With the sequence {2, 1}, the frame number indexes the sequence, so two steps
                // from 0 come back to 0.
                s.setFrameSequence(new[] { 2, 1 });
                s.nextFrame();
                s.nextFrame();
                Assert.Equal(0, s.getFrame());
            });
        }

        [Fact]
        public void SpritesCollideWhenTheyOverlapNotWhenTheyTouchOrAreApart()
        {
            fx.Do(g =>
            {
                var a = new Sprite(Image.createImage(10, 10, 0xFFFFFF, 255), 10, 10);
                var b = new Sprite(Image.createImage(10, 10, 0xFFFFFF, 255), 10, 10);
                var clear = new Sprite(Image.createImage(10, 10, 0xFFFFFF, 0), 10, 10);
                // 10 by 10 sprites at (0, 0) and (5, 5) share a 5 by 5 area, so they collide in
                // both the box test and the pixel test.
                b.setPosition(5, 5);
                Assert.True(a.collidesWith(b, false));
                Assert.True(a.collidesWith(b, true));
                clear.setPosition(5, 5);
                // The pixel test ignores fully transparent pixels, so the clear sprite does not
                // collide that way.
                Assert.False(a.collidesWith(clear, true));
                // At (10, 0) the boxes only touch along an edge, which does not count.
                b.setPosition(10, 0);
                Assert.False(a.collidesWith(b, false));
                b.setPosition(30, 30);
                Assert.False(a.collidesWith(b, false));
                b.setPosition(5, 5);
                // An invisible sprite does not collide.
                b.setVisible(false);
                Assert.False(a.collidesWith(b, false));

                // a frame of its own for each image: the first clear, the second opaque
                var frames = new Sprite(new[] { Image.createImage(10, 10, 0xFFFFFF, 0), Image.createImage(10, 10, 0xFFFFFF, 255) });
                // Frame 0 is clear, so the pixel test misses; frame 1 is opaque, so it hits.
                Assert.False(frames.collidesWith(a, true));
                frames.setFrame(1);
                Assert.True(frames.collidesWith(a, true));

                // tile 1 opaque, tile 2 clear; the second row of cells empty
                Image tileset = Image.createImage(32, 16);
                Color[] tiles = new Color[32 * 16];
                // In every row, the left 16 pixels are white and the right 16 clear, so tile 1 is
                // opaque and tile 2 clear.
                for (int i = 0; i < tiles.Length; i++) tiles[i] = i % 32 < 16 ? Color.White : Color.Transparent;
                tileset.SetData(tiles);
                // 2 by 2 cells placed at (100, 100) cover 100 to 131 on both axes; only row 0
                // holds tiles.
                var layer = new TiledLayer(2, 2, tileset, 16, 16);
                layer.setCell(0, 0, 1);
                layer.setCell(1, 0, 2);
                layer.setPosition(100, 100);
                // Sprite a, still at (0, 0), is far from the layer.
                Assert.False(a.collidesWith(layer, true));
                // At (95, 95) the sprite reaches 100 to 104 on both axes, inside the opaque tile
                // 1.
                a.setPosition(95, 95);
                Assert.True(a.collidesWith(layer, true));
                Assert.True(a.collidesWith(layer, false));
                // At (120, 95) it spans x 120 to 129, over tile 2 only: the box test hits, but the
                // pixel test meets only clear pixels.
                a.setPosition(120, 95);
                Assert.True(a.collidesWith(layer, false));
                Assert.False(a.collidesWith(layer, true));
                // At (95, 120) it lies over row 1, whose cells are empty, so not even the box test
                // hits.
                a.setPosition(95, 120);
                Assert.False(a.collidesWith(layer, false));

                var sparks = new Particles(Image.createImage(10, 10, 0xFFFFFF, 255), 10, 10, Particles.PARTICLE_TYPE_SPARKSRAINING);
                // Particles are checked against the layer the same way: (105, 105) is over the
                // opaque tile.
                sparks.setPosition(105, 105);
                Assert.True(sparks.collidesWith(layer, true));
                // (120, 100) is over the clear tile 2.
                sparks.setPosition(120, 100);
                Assert.True(sparks.collidesWith(layer, false));
                Assert.False(sparks.collidesWith(layer, true));
                // (120, 120) is over empty cells.
                sparks.setPosition(120, 120);
                Assert.False(sparks.collidesWith(layer, false));
                sparks.setPosition(300, 300);
                Assert.False(sparks.collidesWith(layer, true));

                b.setVisible(true);
                b.setPosition(50, 50);
                sparks.setPosition(0, 0);
                // Particles at (0, 0) miss sprite b at (50, 50), while at (55, 55) they overlap
                // it.
                Assert.False(sparks.collidesWith(b, true));
                sparks.setPosition(55, 55);
                Assert.True(sparks.collidesWith(b, true));
                // A null image gives zero frames rather than an exception.
                Assert.Equal(0, new Particles(null, 10, 10, Particles.PARTICLE_TYPE_SMOKE).getRawFrameCount());
                Assert.Equal(0, new Sprite(null, 10, 10).getRawFrameCount());
            });
        }

        [Fact]
        public void ZoomAndTitleEffectsStayInTheirRanges()
        {
            var zoom = new bubblezoom(1000, 0.5f, bubblezoom.BUBBLEZOOM);
            var title = new titles(10, 3f, titles.POPCASUAL);
            // Over about a hundred milliseconds of samples, the zoom factor must stay strictly
            // between 0 and 2 on both axes, and the title offset within ±6.
            for (int i = 0; i < 50; i++)
            {
                Vector2 z = zoom.getFactor();
                Assert.True(z.X > 0 && z.X < 2 && z.Y > 0 && z.Y < 2, z.ToString());
                Vector2 p = title.getPosition();
                Assert.InRange(p.X, -6f, 6f);
                Assert.InRange(p.Y, -6f, 6f);
                // Spaces the samples out in time.
                System.Threading.Thread.Sleep(2);
            }
            System.Threading.Thread.Sleep(15);
            // After the loop and this extra pause, the title offset must no longer be zero.
            Assert.NotEqual(Vector2.Zero, title.getPosition());
        }
    }
}
