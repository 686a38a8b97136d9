/*
 * NUnit tests that drive formMain against the current user's registry, where it reads and writes
 * the ZezwalajZawsze DWORD under the PoprawaJednostekMiary key. SetUp rebuilds the registry key
 * chain before each test. It also starts a timer that closes any other open window, such as a
 * message box, and stores its title in komunikat, so error dialogs never block a test. Each test
 * then calls Pokaz, finds controls by name with Znajdz, acts on them and asserts on the controls
 * or the registry. TearDown disposes the timer and form.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;

namespace GTRozszerzenie.Tests
{
    [TestFixture]
    public class formMainTests
    {
        private const String _keyNameTowary = @"Software\InsERT\InsERT GT\Towary\1.0";

        private formMain form;
        private String komunikat;
        private System.Windows.Forms.Timer timer;

        [SetUp]
        public void SetUp()
        {
            // Passing false means no exception when the tree is absent; CreateSubKey then builds
            // the whole chain, so every test starts with only the Towary key present.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\InsERT", false);
            Registry.CurrentUser.CreateSubKey(_keyNameTowary).Close();
            // Null here lets tests assert that no dialog appeared.
            komunikat = null;

            // Closes any message box from within its modal loop and keeps its title.
            timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += delegate
            {
                // Takes the first open form that is not formMain; return closes at most one window
                // per tick.
                foreach (Form f in Application.OpenForms)
                    if (!(f is formMain))
                    {
                        komunikat = f.Text;
                        f.Close();
                        return;
                    }
            };
            timer.Start();
        }

        [TearDown]
        public void TearDown()
        {
            timer.Dispose();
            if (form != null) {form.Dispose();}
        }

        #region Helpers.
        private void Pokaz()
        {
            form = new formMain();
            form.Show();
        }

        private T Znajdz<T>(String name) where T : Control
        {
            // Searching children too reaches radios nested in groupBox; an unknown name makes [0]
            // throw.
            return (T)form.Controls.Find(name, true)[0];
        }
        #endregion Helpers.

        [Test]
        public void Start_OtwieraOkno()
        {
            bool widoczne = false;
            var start = new System.Windows.Forms.Timer { Interval = 500 };
            // Runs once the message loop of Main is pumping; disposing stops a second tick, and
            // closing the only form ends Application.Run.
            start.Tick += delegate
            {
                start.Dispose();
                form = (formMain)Application.OpenForms[0];
                widoczne = form.Visible && Znajdz<Button>("btnZapisz").Enabled;
                form.Close();
            };
            start.Start();

            // Blocks until the message loop ends.
            typeof(formMain).Assembly.EntryPoint.Invoke(null, null);

            Assert.IsTrue(widoczne);
        }

        /// <summary>
        /// 1 checks the current Tak and new Tak; 0 checks current Nie and new Nie; with no value
        /// neither current radio is checked and new defaults to Tak.
        /// </summary>
        [TestCase(1, true, false, true)]
        [TestCase(0, false, true, false)]
        [TestCase(null, false, false, true)]
        public void Odczyt_PokazujeFlage(int? wartosc, bool aktualnaTak, bool aktualnaNie, bool nowaTak)
        {
            if (wartosc.HasValue)
                using (RegistryKey flaga = Registry.CurrentUser.CreateSubKey(_keyNameTowary + @"\PoprawaJednostekMiary"))
                    flaga.SetValue("ZezwalajZawsze", wartosc.Value, RegistryValueKind.DWord);

            Pokaz();

            Assert.AreEqual(aktualnaTak, Znajdz<RadioButton>("btnZezwalajAktualnaTak").Checked);
            Assert.AreEqual(aktualnaNie, Znajdz<RadioButton>("btnZezwalajAktualnaNie").Checked);
            Assert.AreEqual(nowaTak, Znajdz<RadioButton>("btnZezwalajNowaTak").Checked);
            // The two new-value radios must always disagree.
            Assert.AreNotEqual(nowaTak, Znajdz<RadioButton>("btnZezwalajNowaNie").Checked);
            Assert.IsTrue(Znajdz<GroupBox>("groupBox").Enabled);
            Assert.IsTrue(Znajdz<Button>("btnZapisz").Enabled);
        }

        [Test]
        public void Odczyt_BrakKluczaInsertGt_PokazujeBlad()
        {
            // The timer closes the resulting error box, whose title must match the form's, and
            // both controls end disabled.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\InsERT\InsERT GT");

            Pokaz();

            Assert.AreEqual(form.Text, komunikat);
            Assert.IsFalse(Znajdz<GroupBox>("groupBox").Enabled);
            Assert.IsFalse(Znajdz<Button>("btnZapisz").Enabled);
        }

        [Test]
        public void Zapisz_ZapisujeNowaWartosc()
        {
            Pokaz();

            Znajdz<RadioButton>("btnZezwalajNowaNie").Checked = true;
            Znajdz<Button>("btnZapisz").PerformClick();

            // After saving, the flag is stored as DWORD 0 and the current-value radios are
            // refreshed to match.
            using (RegistryKey flaga = Registry.CurrentUser.OpenSubKey(_keyNameTowary + @"\PoprawaJednostekMiary"))
            {
                Assert.AreEqual(RegistryValueKind.DWord, flaga.GetValueKind("ZezwalajZawsze"));
                Assert.AreEqual(0, flaga.GetValue("ZezwalajZawsze"));
            }
            Assert.IsTrue(Znajdz<RadioButton>("btnZezwalajAktualnaNie").Checked);
            Assert.IsFalse(Znajdz<RadioButton>("btnZezwalajAktualnaTak").Checked);
        }

        [Test]
        public void Zapisz_BrakKluczaTowary_NicNieZapisuje()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\InsERT\InsERT GT\Towary");
            Pokaz();

            Znajdz<Button>("btnZapisz").PerformClick();

            // Without Towary the save shows no message and creates no subkey.
            Assert.IsNull(komunikat);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\InsERT\InsERT GT"))
                Assert.AreEqual(0, key.SubKeyCount);
        }

        [Test]
        public void Link_OtwieraAdresFirmy()
        {
            String log = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "przegladarka.log");
            File.Delete(log);
            Pokaz();
            LinkLabel link = Znajdz<LinkLabel>("linkLabelFirma");

            // OnLinkClicked is protected, so reflection raises the click as a user would, on the
            // first link.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });

            // Polls up to 50 times 100 ms, about 5 seconds, until the log exists and is non-empty.
            for (int i = 0; i < 50 && !(File.Exists(log) && new FileInfo(log).Length > 0); i++) {Thread.Sleep(100);}
            StringAssert.Contains("http://www.vendor-site.example", File.ReadAllText(log));
        }

        [Test]
        public void Zamknij_ZamykaOkno()
        {
            Pokaz();

            Znajdz<Button>("btnZamknij").PerformClick();

            // Closing a form shown non-modally disposes it.
            Assert.IsTrue(form.IsDisposed);
        }
    }
}
