/*
 * These tests run the picture features against a local PictureServer, which records every request
 * and serves the bytes put into it by path or by head key. The constructor starts that server and
 * points the GAMES_HOSTS mapping at it before the test body runs. Each test ends in a finally
 * block that removes the files it wrote and calls Restore, so a failed assert still leaves the
 * environment and the document folder as they were. Pictures are compared as PNG bytes: a blank
 * texture is encoded, served, loaded back and encoded again.
 */
using System;
using System.IO;
using GameServer;
using Public;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;

namespace Games.Tests
{
    // The pictures: head photos through the game's picture service, Facebook pictures and
    // picture ads, all read from the picture stand-in on 127.0.0.1 that GAMES_HOSTS points their hosts at.
    public class PictureTests : BankScene
    {
        private readonly PictureServer m_Pictures = new PictureServer();
        /// <summary>
        /// This is read in the field initializer, which runs before the constructor body replaces
        /// the variable, so it holds the value from before this test; it may be null.
        /// </summary>
        private readonly string m_Hosts = Environment.GetEnvironmentVariable("GAMES_HOSTS");

        public PictureTests()
        {
            // Start returns the port it listens on, and every mapped host then uses that port.
            int port = m_Pictures.Start(0);
            string here = "127.0.0.1:" + port;
            // Four host=address entries, separated by commas, all sent to the same local server.
            Environment.SetEnvironmentVariable("GAMES_HOSTS", "images.example=" + here + ",pictures.example=" + here
                + ",graph.facebook.com=" + here + ",ads.example=" + here);
        }

        // the environment and the picture stand-in as they were (xunit disposes after each test)
        private void Restore()
        {
            // A null kept value deletes the variable again, since
            // Environment.SetEnvironmentVariable removes a variable set to null.
            Environment.SetEnvironmentVariable("GAMES_HOSTS", m_Hosts);
            m_Pictures.Stop();
        }

        private static byte[] Png(int w, int h)
        {
            // A blank texture of the given size, encoded; the tests compare these bytes with what
            // is served or loaded back.
            return new Texture2D(w, h).EncodeToPNG();
        }

        private static string PhotoFile(string name)
        {
            return Path.Combine(Utility.RentetiaUtility.GetDocFileName(string.Empty), "Photo", name);
        }

        [Fact]
        public void OwnPhoto_PickedPhotoUploaded_DeleteRemovesItThere()
        {
            try
            {
                XMain main = LoggedIn();
                main.lobby.basicInfo.PlayerName.text = "alice";
                main.lobby.basicInfo.sexFB = Child(main.lobby.basicInfo.gameObject, "SexFB").AddComponent<UITexture>();
                main.lobby.basicInfo.sex = Child(main.lobby.basicInfo.gameObject, "Sex").AddComponent<UISprite>();
                GameObject go = new GameObject("ImagePicker");
                go.SetActive(false);
                ImagePicker picker = go.AddComponent<ImagePicker>();
                picker.selectPage = Child(go, "SelectPage");
                picker.btnSelectFromPhoto = Child(picker.selectPage, "Photo");
                picker.btnSelectFromCamera = Child(picker.selectPage, "Camera");
                picker.btnSelectDelete = Child(picker.selectPage, "Delete");
                picker.btnSelectClose = Child(picker.selectPage, "Close");
                go.SetActive(true);
                Player.Frame(0.03f);

                // a picture that is not there: a message
                go.SendMessage("messgae", "nothing.png");
                Assert.True(Shows(21203));
                Assert.Equal("The photo file was not found.", m_Box.m_Message.text);
                UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);

                // the photo app saved the picture: posted with the file, kept as the player's photo
                byte[] photo = Png(8, 8);
                // File.WriteAllBytes does not create folders, so the Photo folder is made first.
                Directory.CreateDirectory(Path.GetDirectoryName(PhotoFile("picked.png")));
                File.WriteAllBytes(PhotoFile("picked.png"), photo);
                go.SendMessage("messgae", "picked.png");
                Assert.True(Shows(21211));
                // The server keeps head photos under getMD5 of the player name, so the upload is
                // checked under that key.
                string md5 = UITextureWithUserPhoto.getMD5("alice");
                Assert.Equal(photo, m_Pictures.Head(md5));
                // The upload request names UpLoadHeadIMG and ends with "+file"; the delete below
                // is posted without the file.
                Assert.Contains(m_Pictures.Requests, r => r.Contains("\"UpLoadHeadIMG\"") && r.EndsWith("+file"));
                // The local copy is stored under the player name and is written only after the
                // reply, so it is polled for up to 3 seconds.
                Assert.True(RunUntil(delegate { return File.Exists(PhotoFile("alice")); }, 3000));
                UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);

                // Delete: posted without a file, removed there and here
                picker.selectPage.SetActive(true);
                Assert.True(picker.btnSelectDelete.activeSelf);
                UICamera.Notify(picker.btnSelectDelete, "OnClick", null);
                Assert.True(Shows(21210));
                Assert.Null(m_Pictures.Head(md5));
                Assert.False(File.Exists(PhotoFile("alice")));
                Assert.False(picker.selectPage.activeSelf);
            }
            finally
            {
                // These deletes run even when an assert fails; File.Delete on a missing file does
                // not throw.
                File.Delete(PhotoFile("picked.png"));
                File.Delete(PhotoFile("alice"));
                Restore();
            }
        }

        [Fact]
        public void PlayerPhoto_DownloadedFromTheService_KnownGenderFromCache_UnknownNotPreloaded()
        {
            try
            {
                XMain main = LoggedIn();
                // Five gender textures; UpdateGender below picks index 1.
                main.genders = new[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
                byte[] photo = Png(16, 16);
                m_Pictures.PutHead(UITextureWithUserPhoto.getMD5("bob"), photo);
                // Clear empties the static photo cache, so an earlier test cannot supply this
                // photo without a download.
                UITextureWithUserPhoto.Clear();

                UITexture tex = new GameObject("Photo").AddComponent<UITexture>();
                UITextureWithUserPhoto bob = tex.gameObject.AddComponent<UITextureWithUserPhoto>();
                bool loaded = false;
                bob.onPicLoaded = delegate (bool ok) { loaded = ok; };
                bob.LoadPhoto("bob");
                // onPicLoaded reports success once the downloaded photo is on the texture.
                Assert.True(RunUntil(delegate { return loaded; }, 3000));
                Assert.Equal(photo, ((Texture2D)tex.mainTexture).EncodeToPNG());
                Assert.Contains(m_Pictures.Requests, r => r.Contains("\"DownLoadHeadIMG\""));

                UITextureWithUserPhoto amy = new GameObject("Amy").AddComponent<UITexture>().gameObject.AddComponent<UITextureWithUserPhoto>();
                // With no gender known, PreloadPhoto has nothing to show and returns false; after
                // UpdateGender with 1 it returns true and shows genders[1].
                Assert.False(amy.PreloadPhoto("amy"));
                UITextureWithUserPhoto.UpdateGender("amy", 1);
                Assert.True(amy.PreloadPhoto("amy"));
                Assert.Same(main.genders[1], amy.GetComponent<UITexture>().mainTexture);
            }
            finally
            {
                // The downloaded photo is saved under the player name, so it is removed here.
                File.Delete(PhotoFile("bob"));
                UITextureWithUserPhoto.Clear();
                Restore();
            }
        }

        [Fact]
        public void FacebookPictures_FirstAskStartsTheDownload_LaterAskHasIt_UnknownNickNone()
        {
            try
            {
                byte[] picture = Png(4, 4);
                // Served at the path of the picture request for id 1234, which the graph host
                // mapping sends to the local server.
                m_Pictures.Put("/1234/picture", picture);
                PictureDB db = new GameObject("PictureDB").AddComponent<PictureDB>();
                db.buildNickToFBID("bob", "1234");
                // A nick with no Facebook id gives null.
                Assert.Null(db.getFBPictureByNick("eve"));
                // A known nick gives null on the first ask, which starts the download; later asks
                // return the texture once it has arrived.
                Assert.Null(db.getFBPictureByNick("bob"));
                Texture2D got = null;
                Assert.True(RunUntil(delegate { got = db.getFBPictureByNick("bob"); return got != null; }, 3000));
                Assert.Equal(picture, got.EncodeToPNG());
                // Asks repeated while the download runs do not request it again: there is one GET
                // in all.
                Assert.Single(m_Pictures.Requests.FindAll(r => r.StartsWith("GET /1234/picture")));
            }
            finally
            {
                Restore();
            }
        }

        [Fact]
        public void PictureAd_DownloadedAndShownWhenItsCrcIsListed_OtherwiseClosed()
        {
            string version = Utility.RentetiaUtility.GetDocFileName("version.txt");
            // Any existing version list is kept and written back in finally, or the file is
            // deleted if there was none.
            string kept = File.Exists(version) ? File.ReadAllText(version) : null;
            string ads = Path.Combine(Utility.RentetiaUtility.GetDocFileName(string.Empty), "AD");
            try
            {
                byte[] picture = Png(32, 16);
                m_Pictures.Put("/ad/sale.png", picture);
                m_Pictures.Put("/ad/old.png", Png(2, 2));
                // Each line is name,CRC32: sale.png carries the CRC of its served bytes, while
                // old.png is listed with a value that is not computed from its bytes.
                File.WriteAllText(version, "sale.png," + Utility.RentetiaUtility.getCRC32(picture) + "\nold.png,00000000\n");
                GameObject go = new GameObject("PictureAD");
                PictureAD ad = go.AddComponent<PictureAD>();
                ad.picAD = Child(go, "Pic").AddComponent<UITexture>();
                ad.btnClose = Child(go, "Close");
                Player.Frame(0.03f);

                // a picture whose CRC is not the listed one is not shown
                ad.loadPicAD("http://ads.example/ad/old.png", "http://store.example/");
                Assert.True(RunUntil(delegate { return !go.activeSelf; }, 3000));

                ad.loadPicAD("http://ads.example/ad/sale.png", "http://store.example/");
                // A matching picture is shown on picAD and saved under the AD folder.
                Assert.True(RunUntil(delegate { return ad.picAD.gameObject.activeSelf; }, 3000));
                Assert.Equal(picture, ((Texture2D)ad.picAD.mainTexture).EncodeToPNG());
                Assert.True(File.Exists(Path.Combine(ads, "sale.png")));
                // Close deactivates the ad object.
                UICamera.Notify(ad.btnClose, "OnClick", null);
                Assert.False(go.activeSelf);
            }
            finally
            {
                // Put back the version list that was there before the test, and delete both ad
                // files, whether or not they were saved.
                if (kept != null) File.WriteAllText(version, kept); else File.Delete(version);
                foreach (string f in new[] { "sale.png", "old.png" })
                {
                    File.Delete(Path.Combine(ads, f));
                }
                Restore();
            }
        }
    }
}
