/*
 * Checks how log photos travel from the database to the screen and to disk. The constructor clears
 * the cache folder and saves two logs: one with two JPEG files and one with none. Each test then
 * opens the main form and expects three things: the photos are copied into the cache folder, the
 * first photo appears as the row's thumbnail, and both picture boxes are filled for the selected
 * row. A photo can also be saved as a PNG from the right-click menu. Every test instance gets its
 * own SqlStandIn database, which Dispose shuts down.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Xunit;

namespace AlphaEntryLogViewer.Tests
{
    public class PhotoTests : IDisposable
    {
        readonly SqlStandIn db = new SqlStandIn();
        /// <summary>
        /// The two photos have different sizes, so a test can tell from an image's size which photo
        /// a picture box shows.
        /// </summary>
        readonly byte[] photo1 = Jpeg(320, 240);
        readonly byte[] photo2 = Jpeg(160, 120);

        public PhotoTests()
        {
            // The folder is created first because Directory.GetFiles throws on a missing folder.
            // It is then emptied so every cached file that is asserted on comes from this run.
            Directory.CreateDirectory(GlobalClass.appDataPath + "cache");
            foreach (string old in Directory.GetFiles(GlobalClass.appDataPath + "cache"))
            {
                File.Delete(old);
            }
            string file1 = Path.GetTempFileName();
            string file2 = Path.GetTempFileName();
            File.WriteAllBytes(file1, photo1);
            File.WriteAllBytes(file2, photo2);
            // In the fresh database this is expected to become log 1, which gives the cache names
            // log1_1.jpg and log1_2.jpg. The next call adds log 2, which has no photos.
            GlobalClass.DBLogSave(1, "Tenant Access", "door", file1, file2);
            GlobalClass.DBLogSave(0, "Entry Started", "", null, null);
        }

        public void Dispose()
        {
            db.Dispose();
        }

        /// <summary>A noisy picture, so that its JPEG is larger than 8000 bytes.</summary>
        static byte[] Jpeg(int width, int height)
        {
            // Seeding Random with the width makes the noise, and so the JPEG bytes, the same on
            // every run.
            Random random = new Random(width);
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                for (int x = 0; x < width; x++)
                {
                    for (int y = 0; y < height; y++)
                    {
                        bitmap.SetPixel(x, y, Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
                    }
                }
                bitmap.Save(stream, ImageFormat.Jpeg);
                // Fails at once if the encoder ever compresses the picture to 8000 bytes or less.
                Assert.True(stream.Length > 8000);
                return stream.ToArray();
            }
        }

        [Fact]
        public void PhotosAreCachedShownAsThumbnailAndShownForTheSelectedRow()
        {
            Ui.Run(() =>
            {
                frmMain form = Ui.Start();
                ObjectListView list = Ui.Find<ObjectListView>(form, "oLstLogs");
                // The cached files must hold exactly the bytes that were saved, so the photos are
                // copied without being re-encoded.
                Assert.Equal(photo1, File.ReadAllBytes(GlobalClass.appDataPath + "cache" + Path.DirectorySeparatorChar + "log1_1.jpg"));
                Assert.Equal(photo2, File.ReadAllBytes(GlobalClass.appDataPath + "cache" + Path.DirectorySeparatorChar + "log1_2.jpg"));
                // Items[1] is expected to be log 1, whose thumbnail key matches its first cache
                // file's name without the extension.
                Assert.Equal("log1_1", list.Items[1].ImageKey);
                Assert.True(Ui.Find<ImageList>(form, "imageList1").Images.ContainsKey("log1_1"));

                PictureBox pic1 = Ui.Find<PictureBox>(form, "picPhoto1");
                PictureBox pic2 = Ui.Find<PictureBox>(form, "picPhoto2");
                // Pumping after a selection gives the form's selection handler time to load the
                // photos.
                list.Items[1].Selected = true;
                Ui.Pump(100);
                Assert.True(pic1.Visible && pic2.Visible);
                Assert.Equal(new Size(320, 240), pic1.Image.Size);
                Assert.Equal(new Size(160, 120), pic2.Image.Size);

                // Items[0] is expected to be the photo-less Entry Started row, so both picture
                // boxes must hide.
                list.Items[0].Selected = true;
                Ui.Pump(100);
                Assert.False(pic1.Visible || pic2.Visible);
            });
        }

        [Fact]
        public void SaveAsOnTheRightClickMenuWritesThePhotoAsAPng()
        {
            string target = Path.Combine(Path.GetTempPath(), "photo-" + Guid.NewGuid().ToString("N") + ".png");
            Ui.Run(() =>
            {
                frmMain form = Ui.Start();
                Ui.Find<ObjectListView>(form, "oLstLogs").Items[1].Selected = true;
                Ui.Pump(100);
                Ui.Raise(Ui.Find<PictureBox>(form, "picPhoto2"), "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0));
                Assert.True(Ui.Find<ContextMenuStrip>(form, "cmsImage").Visible);

                // The timer is registered before the menu click because the save dialog is modal.
                // Raising OnItemClicked blocks until the dialog closes, and the timer keeps
                // ticking inside the dialog's message loop.
                Timer dialogs = Ui.OnDialog("DialogForm", dialog =>
                {
                    // Exact type and empty text together single out the one plain combo box still
                    // blank, the file name field.
                    ComboBox fileName = dialog.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.Text == "");
                    fileName.Text = target;
                    ((Button)dialog.AcceptButton).PerformClick();
                });
                Ui.Raise(Ui.Find<ContextMenuStrip>(form, "cmsImage"), "OnItemClicked", new ToolStripItemClickedEventArgs(Ui.Find<ToolStripMenuItem>(form, "toolStripMenuItem1")));
                dialogs.Stop();
            });
            byte[] saved = File.ReadAllBytes(target);
            // These are the first four bytes of the PNG signature, so the file was converted
            // rather than written out as JPEG bytes.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, saved.Take(4).ToArray());
            using (Image image = Image.FromFile(target))
            {
                // 160 by 120 is photo2, the photo in picPhoto2, which was the box right-clicked.
                Assert.Equal(new Size(160, 120), image.Size);
            }
        }
    }
}
