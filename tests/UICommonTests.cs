using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using com.bridara.common;
using com.bridara.scapp.uicommon;
using Xunit;

namespace Tests
{
    /// <summary>The shared UI part (008): dialogs, sliding tabs, fonts and strings. Needs a display (Xvfb).</summary>
    [Collection("WinForms")]
    public class UICommonTests
    {
        public UICommonTests()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            FontManager.init(new DirectoryInfo(Path.GetTempPath()), SupportLanguage.ENGLISH);
            UICommonSetting.init(SupportLanguage.ENGLISH);
        }

        private static T find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>Shows the form modally, runs onShown inside it, closes it after 5 s at the latest.</summary>
        private static DialogResult runDialog(Form form, Action onShown)
        {
            Exception error = null;
            System.Windows.Forms.Timer guard = new System.Windows.Forms.Timer { Interval = 5000 };
            guard.Tick += (s, e) => { guard.Stop(); form.Close(); };
            form.Shown += (s, e) =>
            {
                guard.Start();
                try { onShown(); } catch (Exception ex) { error = ex; form.Close(); }
            };
            DialogResult result = form.ShowDialog();
            guard.Dispose();
            if (error != null) throw error;
            return result;
        }

        private static void pumpUntil(Func<bool> done, int timeoutMs)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < timeoutMs)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void InputDialogReturnsTheTypedNumberAndText()
        {
            InputDialog number = new InputDialog("Value", InputType.DOUBLE, "Enter", InputDialogButtons.OKNo, string.Empty);
            DialogResult result = runDialog(number, () =>
            {
                find<TextBox>(number, "textBox_input").Text = "-12.5";
                find<Button>(number, "button_ok").PerformClick();
            });
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(-12.5, number.DoubleValue);

            InputDialog memo = new InputDialog("Memo", InputType.Memo, null, InputDialogButtons.OK_Cancle, "old");
            result = runDialog(memo, () =>
            {
                find<TextBox>(memo, "textBox_input").Lines = new[] { "first ", "second" };
                find<Button>(memo, "button_ok").PerformClick();
            });
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("first \nsecond", memo.TextValue);

            // Enter in the box accepts valid input as the set's OK or Yes.
            foreach (InputDialogButtons set in new[] { InputDialogButtons.OK, InputDialogButtons.YesNoCancel })
            {
                InputDialog name = new InputDialog("Name", InputType.Text, null, set, "Kim");
                result = runDialog(name, () => typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(find<TextBox>(name, "textBox_input"), new object[] { new KeyPressEventArgs('\r') }));
                Assert.Equal(set == InputDialogButtons.OK ? DialogResult.OK : DialogResult.Yes, result);
                Assert.Equal("Kim", name.TextValue);
            }
        }

        [Fact]
        public void InputDialogEnablesOkOnlyForInputValidForItsType()
        {
            Func<InputType, string, bool> okEnabled = (type, text) =>
            {
                using (InputDialog dlg = new InputDialog("t", type, "m", InputDialogButtons.OKCancel, text))
                {
                    return find<Button>(dlg, "button_ok").Enabled;
                }
            };
            Assert.False(okEnabled(InputType.NumberDouble, "abc"));
            Assert.False(okEnabled(InputType.NumberDouble, "1..2"));
            Assert.True(okEnabled(InputType.NumberDouble, "-3.5"));
            Assert.False(okEnabled(InputType.NumberPositiveInteger, "-1"));
            Assert.True(okEnabled(InputType.NumberPositiveInteger, "0"));
            Assert.False(okEnabled(InputType.Text, "   "));
            Assert.False(okEnabled(InputType.Text, null));
            Assert.True(okEnabled(InputType.TextIncludeEmpty, null));
            Assert.True(okEnabled(InputType.MESSAGE, null));
        }

        [Fact]
        public void InputDialogShowsTheButtonSetWithTheEnglishTableTextAndReturnsItsResult()
        {
            InputDialog dlg = new InputDialog("Save?", InputType.MESSAGE, "Save changes?", InputDialogButtons.YesNoCancel);
            bool okVisible = true, yesVisible = false, inputVisible = true;
            string yes = null, cancel = null;
            DialogResult result = runDialog(dlg, () =>
            {
                okVisible = find<Button>(dlg, "button_ok").Visible;
                yesVisible = find<Button>(dlg, "button_yes").Visible;
                inputVisible = find<TextBox>(dlg, "textBox_input").Visible;
                yes = find<Button>(dlg, "button_yes").Text;
                cancel = find<Button>(dlg, "button_cancel").Text;
                find<Button>(dlg, "button_no").PerformClick();
            });
            Assert.Equal(DialogResult.No, result);
            Assert.False(okVisible);
            Assert.True(yesVisible);
            Assert.False(inputVisible);
            Assert.Equal("Yes", yes);
            Assert.Equal("Cancel", cancel);
            Assert.Same(FontManager.getInstance().DIALOG_FONT_TITLE.getFont(), find<Label>(dlg, "label_title").Font);

            // Custom labels apply only when their count matches the set (All = Yes, No, Cancel).
            using (InputDialog tag = new InputDialog("Tag", InputType.LineText, null, InputDialogButtons.All, "t", new[] { "Delete", "Close", "Apply" }))
            using (InputDialog wrong = new InputDialog("Tag", InputType.LineText, null, InputDialogButtons.All, "t", new[] { "Delete" }))
            {
                Assert.Equal("Delete", find<Button>(tag, "button_yes").Text);
                Assert.Equal("Apply", find<Button>(tag, "button_cancel").Text);
                Assert.Equal("Yes", find<Button>(wrong, "button_yes").Text);
            }
        }

        [Fact]
        public void MeasureRunSetupFormReturnsTheChosenSetupType()
        {
            MeasureRunSetupForm form = new MeasureRunSetupForm();
            Assert.Equal("New Chart", find<Label>(form, "label_newChart").Text);
            Assert.Equal(DialogResult.OK, runDialog(form, () => find<Button>(form, "bt_continue").PerformClick()));
            Assert.Equal(MeasureRunSetupForm.SetupType.CONTINUE_CHART, form.returnType);

            form = new MeasureRunSetupForm();
            runDialog(form, () => find<Button>(form, "bt_newChart").PerformClick());
            Assert.Equal(MeasureRunSetupForm.SetupType.New, form.returnType);

            // The close button also gives OK; only returnType tells it apart.
            form = new MeasureRunSetupForm();
            Assert.Equal(DialogResult.OK, runDialog(form, () => find<Button>(form, "button1").PerformClick()));
            Assert.Equal(MeasureRunSetupForm.SetupType.Cancel, form.returnType);
        }

        [Fact]
        public void SlidingTabHostSlidesToTheChosenPage()
        {
            using (Form form = new Form { ClientSize = new Size(200, 100) })
            {
                SlidingTabHost host = new SlidingTabHost { Dock = DockStyle.Fill };
                form.Controls.Add(host);
                Panel[] pages = { new Panel(), new Panel(), new Panel() };
                foreach (Panel p in pages) host.Controls.Add(p);
                form.Show();
                Assert.Equal(new[] { 0, 200, 400 }, Array.ConvertAll(pages, p => p.Left));

                host.setShowControl(2, true);
                Assert.Equal(400, pages[2].Left); // moves over time, not at once
                pumpUntil(() => pages[2].Left == 0, 3000);
                Assert.Equal(new[] { -400, -200, 0 }, Array.ConvertAll(pages, p => p.Left));

                host.setShowControl(0, false);
                Assert.Equal(new[] { 0, 200, 400 }, Array.ConvertAll(pages, p => p.Left));
                Assert.Throws<ArgumentException>(() => host.setShowControl(3, false));
            }
        }

        [Fact]
        public void KdAsyncTaskRunsTheTaskOffTheUiThreadAndCompletesOnIt()
        {
            using (Form owner = new Form())
            {
                owner.Show();
                int uiThread = Thread.CurrentThread.ManagedThreadId, taskThread = uiThread, completeThread = -1;
                KdAsyncTask task = new KdAsyncTask(owner, "p");
                task.Task += p => taskThread = Thread.CurrentThread.ManagedThreadId;
                task.OnComplete += p => completeThread = Thread.CurrentThread.ManagedThreadId;
                task.start();
                pumpUntil(() => completeThread != -1, 3000);
                Assert.NotEqual(uiThread, taskThread);
                Assert.Equal(uiThread, completeThread);
            }
        }
    }
}
