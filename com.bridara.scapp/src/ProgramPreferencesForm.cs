/*
 * Shows a borderless, modal-style dialog with program details and a language picker, and saves the
 * chosen language to the shared ProgramPreferences. The constructor builds the controls first. It
 * then fills in localized texts and fonts, adds the link handlers and loads the language list with
 * the stored choice selected. Apply writes the selected language code, saves it and closes with
 * OK. Exit closes with Cancel. The mapping between combo index and language code is written out
 * separately in initLayout, the apply handler and the selection handler.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

using com.bridara.common;
using com.bridara.scapp.uicommon;
using com.bridara.scapp.common;


namespace com.bridara.scapp {
	public class ProgramPreferencesForm : Form {

		/// <summary>
		/// Also used as the form's Name at the end of InitializeComponent.
		/// </summary>
		private const string TAG = "ProgramPreferencesForm";

		/// <summary>
		/// Assigned only in initLayout from ProgramPreferences.getInstance(). The apply and
		/// selection handlers read and write the same instance, so it stays null when initLayout
		/// returns early.
		/// </summary>
		private ProgramPreferences preferences;

		/// <summary>
		/// Left null here. Dispose checks it before use.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Panel panel_main;
		private Label label_title;
		private ImageButton button_apply;
		private ImageButton button_exit;
		private Label label_language;
		private ComboBox comboBox_language;
		private Label label_message_restart;
		private FlowLayoutPanel flowLayoutPanel_center;
		private FlowLayoutPanel flowLayoutPanel_language;
		private Label label_application_version;
		private Label label_update_date;
		private LinkLabel linkLabel_show_changes;
		private LinkLabel linkLabel_homepage;
		private Label label_homepage;
		private Label label_mail_to;
		private LinkLabel linkLabel_mail_to;
		private Panel panel_bottom;
		private Label label_copyright;
		private TextBox textBox_notice;
		private Panel panel_notice;

		private SupportLanguage language = SupportLanguage.DefaultLanguage;


		public ProgramPreferencesForm() {
			// Must run before initLayout, which writes to the controls created here.
			InitializeComponent();

			this.initLayout();
		}


		/// <summary>
		/// Without loaded strings this returns before any click handlers are attached, so the
		/// designer texts stay and the three links do nothing.
		/// </summary>
		private void initLayout() {

			// 문자열 검증 후 초기화
			if (StringRes.isInitialized() == false) {
				return;
			}


			//
			// 상단 패널
			//
			this.button_apply.Text = StringRes.GetString(
					StringRes.id.setting_apply);
			// Fonts come from FontManager and replace the designer fonts. Controls not reassigned
			// here, such as the combo and the restart label, keep the fonts set in
			// InitializeComponent.
			this.button_apply.Font = FontManager.getInstance().REGULAR_FONT_SMALL.getFont();

			this.button_exit.Text = StringRes.GetString(
					StringRes.id.setting_exit);
			this.button_exit.Font = FontManager.getInstance().REGULAR_FONT_SMALL.getFont();

			this.label_title.Text = StringRes.GetString(
					StringRes.id.setting_section);
			this.label_title.Font = FontManager.getInstance().DIALOG_FONT_TITLE.getFont();



			//
			// 가운데 패널
			//
			this.label_application_version.Text = string.Format(
					StringRes.GetString(StringRes.id.setting_version),
					SystemUtil.getApplicationVersion());
			// The localized version template gets the application version as its first format
			// argument.
			this.label_application_version.Font = FontManager.getInstance()
					.REGULAR_FONT_SMALL.getFont();

			// The update date is a fixed string in code and replaces the designer text.
			this.label_update_date.Text = string.Format(
					StringRes.GetString(StringRes.id.setting_update_date),
					"2024-04-03");
			this.label_update_date.Font = FontManager.getInstance().REGULAR_FONT_SMALL.getFont();

			this.label_language.Text = StringRes.GetString(
					StringRes.id.setting_language);
			this.label_language.Font = FontManager.getInstance().REGULAR_FONT_SMALL.getFont();

			this.linkLabel_show_changes.Text = StringRes.GetString(
					StringRes.id.setting_show_changes);
			this.linkLabel_show_changes.Font = FontManager.getInstance().REGULAR_FONT_SMALL.getFont();
			// Link handlers are attached here rather than in the designer, so they exist only
			// after the string check above passes.
			this.linkLabel_show_changes.Click += new EventHandler(this.linkLabel_readme_Click);


			this.label_homepage.Text = StringRes.GetString(
					StringRes.id.setting_homepage);
			this.label_homepage.Font = FontManager.getInstance().REGULAR_FONT_SMALL.getFont();

			this.linkLabel_homepage.Text = StringRes.GetString(
					StringRes.id.setting_homepage_info);
			this.linkLabel_homepage.Font = FontManager.getInstance().REGULAR_FONT_SMALL.getFont();
			this.linkLabel_homepage.Click += new EventHandler(this.linkLabel_homepage_Click);


			this.label_mail_to.Text = StringRes.GetString(
					StringRes.id.setting_mail);
			this.label_mail_to.Font = FontManager.getInstance().REGULAR_FONT_SMALL.getFont();

			this.linkLabel_mail_to.Text = StringRes.GetString(
					StringRes.id.setting_mail_info);
			this.linkLabel_mail_to.Font = FontManager.getInstance().REGULAR_FONT_SMALL.getFont();
			this.linkLabel_mail_to.Click += new EventHandler(this.linkLabel_mail_to_Click);

			
			// Item positions are the indexes that this method, button_apply_Click and
			// comboBox_language_SelectedIndexChanged map to language codes, so adding or
			// reordering an item needs all three switches changed together.
			this.comboBox_language.Items.Clear();
			this.comboBox_language.Items.Add(StringRes.GetString(
					StringRes.id.language_chinese));
			this.comboBox_language.Items.Add(StringRes.GetString(
					StringRes.id.language_english));
			this.comboBox_language.Items.Add(StringRes.GetString(
					StringRes.id.language_korean));
			this.comboBox_language.Items.Add(StringRes.GetString(
					StringRes.id.language_portuguese));
			this.comboBox_language.Items.Add(StringRes.GetString(
					StringRes.id.language_japanese));
			this.comboBox_language.Items.Add(StringRes.GetString(
					StringRes.id.language_hebrew));
			this.comboBox_language.Items.Add(StringRes.GetString(
					StringRes.id.language_vietnamese));
			this.comboBox_language.Items.Add(StringRes.GetString(
					StringRes.id.language_hungarian));
			this.comboBox_language.Items.Add(StringRes.GetString(
					StringRes.id.language_spanish));
			// Called after all nine items are added, so the helper sees the final item list.
			com.bridara.scapp.uicommon.Util.PreferredDropDownWidth(comboBox_language);

			// Fetched before the selection switch so the handlers have a preferences object to
			// work with after the form opens.
			this.preferences = ProgramPreferences.getInstance();
			// With no preferences or no stored language, no item is selected and the index stays
			// -1.
			if (preferences != null && preferences.language != null) {
				switch (preferences.language) {
					case "zh": break;
					// For example, a stored "ko" selects index 2, the third item added above,
					// which is the Korean entry. Apply then writes "ko" back.
					case "en": this.comboBox_language.SelectedIndex = 1; break;
					case "ko": this.comboBox_language.SelectedIndex = 2; break;
					case "pt": this.comboBox_language.SelectedIndex = 3; break;
					case "ja": this.comboBox_language.SelectedIndex = 4; break;
					case "he": this.comboBox_language.SelectedIndex = 5; break;
					case "vi": this.comboBox_language.SelectedIndex = 6; break;
					case "hu": this.comboBox_language.SelectedIndex = 7; break;
					case "es": this.comboBox_language.SelectedIndex = 8; break;
					// Any unrecognized code selects index 0.
					default: this.comboBox_language.SelectedIndex = 0; break;
				}
			}


			// Only the text is localized here. The red colour and font come from the designer.
			this.label_message_restart.Text = StringRes.GetString(
					StringRes.id.setting_restart);

			// Clears the read-only notice box, which has no designer text.
			this.textBox_notice.Text = string.Empty;
			this.textBox_notice.Font = FontManager.getInstance().REGULAR_FONT_SMALL.getFont();



			//
			// 하단 패널
			//
			this.label_copyright.Text = StringRes.GetString(
					StringRes.id.misc_copyrights);
			this.label_copyright.Font = FontManager.getInstance().REGULAR_FONT_SMALL.getFont();
		}
		

		/// <summary>
		/// Writes the chosen language code and saves it, but only for indexes 0 to 8. Index -1
		/// saves nothing. The new language takes effect only after a restart.
		/// </summary>
		private void button_apply_Click(object sender, EventArgs e) {

			// The index is the position in the list built by initLayout. For example, index 3
			// writes "pt" and index 8 writes "es". A value with no case, such as -1 when nothing
			// is selected, falls through without touching preferences.
			switch (this.comboBox_language.SelectedIndex) {
				case 0:
					// 중국어
					this.preferences.language = "zh";
					this.preferences.save();
					break;
				case 1:
					// English
					this.preferences.language = "en";
					this.preferences.save();
					break;
				case 2:
					// 한국어
					this.preferences.language = "ko";
					this.preferences.save();
					break;
				case 3:
					// 포루투칼
					this.preferences.language = "pt";
					this.preferences.save();
					break;
				case 4:
					// 일본어
					this.preferences.language = "ja";
					this.preferences.save();
					break;
				case 5:
					// 히브리어
					this.preferences.language = "he";
					this.preferences.save();
					break;
				case 6:
					// 베트남어
					this.preferences.language = "vi";
					this.preferences.save();
					break;
				case 7:
					// 헝가리어
					this.preferences.language = "hu";
					this.preferences.save();
					break;
				case 8:
					// 스페인어
					this.preferences.language = "es";
					this.preferences.save();
					break;
				case 9:
					// 중국어
					this.preferences.language = "zh";
					this.preferences.save();
					break;
			}


			// OK is returned whether or not anything was saved.
			DialogResult = DialogResult.OK;
			Close();
		}


		/// <summary>
		/// The form has no border and no control box, so this button and Apply are the only ways to
		/// close it.
		/// </summary>
		private void button_exit_Click(object sender, EventArgs e) {

			// No preference is written, so any change made in the combo is discarded.
			this.DialogResult = DialogResult.Cancel;
			Close();
		}


		/// <summary>
		/// A cleared selection (index -1) is put back on the stored language. Setting SelectedIndex
		/// raises this event again, and the new index then skips the switch, so it does not
		/// loop.
		/// </summary>
		private void comboBox_language_SelectedIndexChanged(object sender, EventArgs e) {
			// 현재 설정 유지
			if (this.comboBox_language.SelectedIndex == -1) {
				//	언어 현재 설정에 맞게 초기화
				switch (this.preferences.language) {
					case "en":
						this.comboBox_language.SelectedIndex = 1;
						break;
					case "ko":
						this.comboBox_language.SelectedIndex = 2;
						break;
					case "pt":
						this.comboBox_language.SelectedIndex = 3;
						break;
					case "ja":
						this.comboBox_language.SelectedIndex = 4;
						break;
					case "he":
						this.comboBox_language.SelectedIndex = 5;
						break;
					case "vi":
						this.comboBox_language.SelectedIndex = 6;
						break;
					case "hu":
						this.comboBox_language.SelectedIndex = 7;
						break;
					case "es":
						this.comboBox_language.SelectedIndex = 8;
						break;
					case "zh":
						this.comboBox_language.SelectedIndex = 0;
						break;
					default:
						this.comboBox_language.SelectedIndex = 0;
						break;
				}

			}
		}

		private void linkLabel_readme_Click(object sender, EventArgs e)
		{
			// Opens ReadMe.txt from the install directory in Notepad.
			System.Diagnostics.Process.Start("notepad.exe", AppDirs.getInstance().APP_INSTALL.FullName +@"\ReadMe.txt");
		}

        private void linkLabel_homepage_Click(object sender, EventArgs e)
        {
            // Process.Start with a URL hands it to the shell's default browser.
            System.Diagnostics.Process.Start("http://homepage.example");
        }
        private void linkLabel_mail_to_Click(object sender, EventArgs e)
        {
            // Reuses the localized mail text as the address, so that string must hold a plain
            // address.
            string argument = string.Format("mailto:{0}", StringRes.GetString(StringRes.id.setting_mail_info));
            // Escapes characters that are not valid in a URI, such as spaces, before the shell
            // opens the mail client.
            argument = Uri.EscapeUriString(argument);

            System.Diagnostics.Process.Start(argument);
        }


		protected override void Dispose(bool disposing) {
			// components is null unless the designer created it, so it is checked before
			// disposing.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			// The base call disposes the form's child controls along with the form.
			base.Dispose(disposing);
		}


		private void InitializeComponent() {
			this.label_title = new Label();
			this.label_homepage = new Label();
			this.linkLabel_homepage = new LinkLabel();
			this.label_mail_to = new Label();
			this.linkLabel_mail_to = new LinkLabel();
			this.panel_main = new Panel();
			this.panel_bottom = new Panel();
			this.panel_notice = new Panel();
			this.textBox_notice = new TextBox();
			this.label_copyright = new Label();
			this.flowLayoutPanel_center = new FlowLayoutPanel();
			this.label_application_version = new Label();
			this.label_update_date = new Label();
			this.flowLayoutPanel_language = new FlowLayoutPanel();
			this.label_language = new Label();
			this.comboBox_language = new ComboBox();
			this.label_message_restart = new Label();
			this.linkLabel_show_changes = new LinkLabel();
			this.button_exit = new ImageButton();
			this.button_apply = new ImageButton();
			Panel panel_top = new Panel();
			FlowLayoutPanel flowLayoutPanel_homepage = new FlowLayoutPanel();
			FlowLayoutPanel flowLayoutPanel_mail = new FlowLayoutPanel();
			panel_top.SuspendLayout();
			flowLayoutPanel_homepage.SuspendLayout();
			flowLayoutPanel_mail.SuspendLayout();
			this.panel_main.SuspendLayout();
			this.panel_bottom.SuspendLayout();
			this.panel_notice.SuspendLayout();
			this.flowLayoutPanel_center.SuspendLayout();
			this.flowLayoutPanel_language.SuspendLayout();
			this.SuspendLayout();
			//
			// panel_top
			//
			panel_top.BackColor = Color.Transparent;
			panel_top.Controls.Add(this.label_title);
			panel_top.Controls.Add(this.button_exit);
			panel_top.Controls.Add(this.button_apply);
			panel_top.Dock = DockStyle.Top;
			panel_top.Location = new Point(0, 0);
			panel_top.Margin = new Padding(0);
			panel_top.Name = "panel_top";
			panel_top.Padding = new Padding(3);
			panel_top.Size = new Size(390, 58);
			panel_top.TabIndex = 5;
			//
			// label_title
			//
			this.label_title.Dock = DockStyle.Fill;
			this.label_title.Font = new Font("맑은 고딕", 14F, FontStyle.Bold);
			this.label_title.Location = new Point(55, 3);
			this.label_title.Name = "label_title";
			this.label_title.Size = new Size(280, 52);
			this.label_title.TabIndex = 1;
			this.label_title.Text = "Preferences";
			this.label_title.TextAlign = ContentAlignment.MiddleCenter;
			//
			// flowLayoutPanel_homepage
			//
			flowLayoutPanel_homepage.AutoSize = true;
			flowLayoutPanel_homepage.Controls.Add(this.label_homepage);
			flowLayoutPanel_homepage.Controls.Add(this.linkLabel_homepage);
			flowLayoutPanel_homepage.Location = new Point(5, 92);
			flowLayoutPanel_homepage.Margin = new Padding(0);
			flowLayoutPanel_homepage.Name = "flowLayoutPanel_homepage";
			flowLayoutPanel_homepage.Size = new Size(221, 19);
			flowLayoutPanel_homepage.TabIndex = 12;
			//
			// label_homepage
			//
			this.label_homepage.AutoSize = true;
			this.label_homepage.Dock = DockStyle.Left;
			this.label_homepage.Font = new Font("맑은 고딕", 8F);
			this.label_homepage.Location = new Point(0, 0);
			this.label_homepage.Margin = new Padding(0);
			this.label_homepage.Name = "label_homepage";
			this.label_homepage.Size = new Size(74, 19);
			this.label_homepage.TabIndex = 12;
			this.label_homepage.Text = "Homepage : ";
			this.label_homepage.TextAlign = ContentAlignment.MiddleLeft;
			//
			// linkLabel_homepage
			//
			this.linkLabel_homepage.Font = new Font("맑은 고딕", 8F);
			this.linkLabel_homepage.Location = new Point(74, 0);
			this.linkLabel_homepage.Margin = new Padding(0);
			this.linkLabel_homepage.Name = "linkLabel_homepage";
			this.linkLabel_homepage.Size = new Size(147, 19);
			this.linkLabel_homepage.TabIndex = 11;
			this.linkLabel_homepage.TabStop = true;
			this.linkLabel_homepage.Text = "www.homepage.example";
			this.linkLabel_homepage.TextAlign = ContentAlignment.MiddleLeft;
			//
			// flowLayoutPanel_mail
			//
			flowLayoutPanel_mail.AutoSize = true;
			flowLayoutPanel_mail.Controls.Add(this.label_mail_to);
			flowLayoutPanel_mail.Controls.Add(this.linkLabel_mail_to);
			flowLayoutPanel_mail.Location = new Point(5, 111);
			flowLayoutPanel_mail.Margin = new Padding(0);
			flowLayoutPanel_mail.Name = "flowLayoutPanel_mail";
			flowLayoutPanel_mail.Size = new Size(196, 19);
			flowLayoutPanel_mail.TabIndex = 13;
			//
			// label_mail_to
			//
			this.label_mail_to.AutoSize = true;
			this.label_mail_to.Dock = DockStyle.Left;
			this.label_mail_to.Font = new Font("맑은 고딕", 8F);
			this.label_mail_to.Location = new Point(0, 0);
			this.label_mail_to.Margin = new Padding(0);
			this.label_mail_to.Name = "label_mail_to";
			this.label_mail_to.Size = new Size(50, 19);
			this.label_mail_to.TabIndex = 12;
			this.label_mail_to.Text = "Mail to :";
			this.label_mail_to.TextAlign = ContentAlignment.MiddleLeft;
			//
			// linkLabel_mail_to
			//
			this.linkLabel_mail_to.Font = new Font("맑은 고딕", 8F);
			this.linkLabel_mail_to.Location = new Point(50, 0);
			this.linkLabel_mail_to.Margin = new Padding(0);
			this.linkLabel_mail_to.Name = "linkLabel_mail_to";
			this.linkLabel_mail_to.Size = new Size(146, 19);
			this.linkLabel_mail_to.TabIndex = 11;
			this.linkLabel_mail_to.TabStop = true;
			this.linkLabel_mail_to.Text = "dev@vendor.example";
			this.linkLabel_mail_to.TextAlign = ContentAlignment.MiddleLeft;
			//
			// panel_main
			//
			this.panel_main.BackColor = Color.FromArgb(218, 240, 248);
			this.panel_main.Controls.Add(this.panel_bottom);
			this.panel_main.Controls.Add(this.flowLayoutPanel_center);
			this.panel_main.Controls.Add(panel_top);
			this.panel_main.Dock = DockStyle.Fill;
			this.panel_main.Location = new Point(5, 22);
			this.panel_main.Name = "panel_main";
			this.panel_main.Size = new Size(390, 413);
			this.panel_main.TabIndex = 0;
			//
			// panel_bottom
			//
			this.panel_bottom.Controls.Add(this.panel_notice);
			this.panel_bottom.Controls.Add(this.label_copyright);
			this.panel_bottom.Dock = DockStyle.Bottom;
			this.panel_bottom.Location = new Point(0, 255);
			this.panel_bottom.Name = "panel_bottom";
			this.panel_bottom.Size = new Size(390, 158);
			this.panel_bottom.TabIndex = 9;
			//
			// panel_notice
			//
			this.panel_notice.Controls.Add(this.textBox_notice);
			this.panel_notice.Dock = DockStyle.Fill;
			this.panel_notice.Location = new Point(0, 0);
			this.panel_notice.Margin = new Padding(0);
			this.panel_notice.Name = "panel_notice";
			this.panel_notice.Padding = new Padding(5);
			this.panel_notice.Size = new Size(390, 129);
			this.panel_notice.TabIndex = 2;
			//
			// textBox_notice
			//
			this.textBox_notice.Dock = DockStyle.Fill;
			this.textBox_notice.Location = new Point(5, 5);
			this.textBox_notice.Multiline = true;
			this.textBox_notice.Name = "textBox_notice";
			this.textBox_notice.ReadOnly = true;
			this.textBox_notice.ScrollBars = ScrollBars.Vertical;
			this.textBox_notice.Size = new Size(380, 119);
			this.textBox_notice.TabIndex = 1;
			//
			// label_copyright
			//
			this.label_copyright.Dock = DockStyle.Bottom;
			this.label_copyright.Location = new Point(0, 129);
			this.label_copyright.Name = "label_copyright";
			this.label_copyright.Size = new Size(390, 29);
			this.label_copyright.TabIndex = 0;
			this.label_copyright.Text = "ⓒ EXAMPLE VENDOR CO., LTD";
			this.label_copyright.TextAlign = ContentAlignment.MiddleCenter;
			//
			// flowLayoutPanel_center
			//
			this.flowLayoutPanel_center.Controls.Add(this.label_application_version);
			this.flowLayoutPanel_center.Controls.Add(this.label_update_date);
			this.flowLayoutPanel_center.Controls.Add(this.flowLayoutPanel_language);
			this.flowLayoutPanel_center.Controls.Add(this.label_message_restart);
			this.flowLayoutPanel_center.Controls.Add(flowLayoutPanel_homepage);
			this.flowLayoutPanel_center.Controls.Add(flowLayoutPanel_mail);
			this.flowLayoutPanel_center.Controls.Add(this.linkLabel_show_changes);
			this.flowLayoutPanel_center.Dock = DockStyle.Fill;
			this.flowLayoutPanel_center.FlowDirection = FlowDirection.TopDown;
			this.flowLayoutPanel_center.Location = new Point(0, 58);
			this.flowLayoutPanel_center.Name = "flowLayoutPanel_center";
			this.flowLayoutPanel_center.Padding = new Padding(5);
			this.flowLayoutPanel_center.Size = new Size(390, 355);
			this.flowLayoutPanel_center.TabIndex = 8;
			this.flowLayoutPanel_center.WrapContents = false;
			//
			// label_application_version
			//
			this.label_application_version.AutoSize = true;
			this.label_application_version.Font = new Font("맑은 고딕", 8F);
			this.label_application_version.Location = new Point(5, 8);
			this.label_application_version.Margin = new Padding(0, 3, 0, 3);
			this.label_application_version.Name = "label_application_version";
			this.label_application_version.Size = new Size(109, 13);
			this.label_application_version.TabIndex = 8;
			this.label_application_version.Text = "프로그램 버전 : 1.1.3";
			//
			// label_update_date
			//
			this.label_update_date.AutoSize = true;
			this.label_update_date.Font = new Font("맑은 고딕", 8F);
			this.label_update_date.Location = new Point(5, 27);
			this.label_update_date.Margin = new Padding(0, 3, 0, 3);
			this.label_update_date.Name = "label_update_date";
			this.label_update_date.Size = new Size(145, 13);
			this.label_update_date.TabIndex = 9;
			this.label_update_date.Text = "업데이트 날짜 : 2013-08-19";
			//
			// flowLayoutPanel_language
			//
			this.flowLayoutPanel_language.AutoSize = true;
			this.flowLayoutPanel_language.Controls.Add(this.label_language);
			this.flowLayoutPanel_language.Controls.Add(this.comboBox_language);
			this.flowLayoutPanel_language.Location = new Point(5, 43);
			this.flowLayoutPanel_language.Margin = new Padding(0);
			this.flowLayoutPanel_language.Name = "flowLayoutPanel_language";
			this.flowLayoutPanel_language.Size = new Size(209, 29);
			this.flowLayoutPanel_language.TabIndex = 7;
			this.flowLayoutPanel_language.WrapContents = false;
			//
			// label_language
			//
			this.label_language.AutoSize = true;
			this.label_language.Dock = DockStyle.Left;
			this.label_language.Font = new Font("맑은 고딕", 8F);
			this.label_language.Location = new Point(0, 0);
			this.label_language.Margin = new Padding(0);
			this.label_language.Name = "label_language";
			this.label_language.Size = new Size(56, 29);
			this.label_language.TabIndex = 0;
			this.label_language.Text = "Language";
			this.label_language.TextAlign = ContentAlignment.MiddleLeft;
			//
			// comboBox_language
			//
			this.comboBox_language.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBox_language.FormattingEnabled = true;
			this.comboBox_language.Location = new Point(59, 3);
			this.comboBox_language.Name = "comboBox_language";
			this.comboBox_language.Size = new Size(147, 23);
			this.comboBox_language.TabIndex = 1;
			this.comboBox_language.SelectedIndexChanged += new EventHandler(this.comboBox_language_SelectedIndexChanged);
			//
			// label_message_restart
			//
			this.label_message_restart.AutoSize = true;
			this.label_message_restart.Font = new Font("맑은 고딕", 8F);
			this.label_message_restart.ForeColor = Color.Red;
			this.label_message_restart.Location = new Point(15, 74);
			this.label_message_restart.Margin = new Padding(10, 2, 0, 5);
			this.label_message_restart.Name = "label_message_restart";
			this.label_message_restart.Size = new Size(221, 13);
			this.label_message_restart.TabIndex = 2;
			this.label_message_restart.Text = "This setting require to restarting to apply";
			//
			// linkLabel_show_changes
			//
			this.linkLabel_show_changes.AutoSize = true;
			this.linkLabel_show_changes.Font = new Font("맑은 고딕", 8F);
			this.linkLabel_show_changes.Location = new Point(5, 133);
			this.linkLabel_show_changes.Margin = new Padding(0, 3, 0, 3);
			this.linkLabel_show_changes.Name = "linkLabel_show_changes";
			this.linkLabel_show_changes.Size = new Size(81, 13);
			this.linkLabel_show_changes.TabIndex = 10;
			this.linkLabel_show_changes.TabStop = true;
			this.linkLabel_show_changes.Text = "Show Changes";
			this.linkLabel_show_changes.TextAlign = ContentAlignment.MiddleLeft;
			//
			// button_exit
			//
			this.button_exit.BackColor = Color.FromArgb(116, 198, 239);
			this.button_exit.Dock = DockStyle.Left;
			this.button_exit.FlatStyle = FlatStyle.Flat;
			this.button_exit.Font = new Font("맑은 고딕", 9F);
			this.button_exit.ForeColor = Color.White;
			this.button_exit.Image = Properties.Resources.button_cancel;
			this.button_exit.ImageAlign = ContentAlignment.BottomCenter;
			this.button_exit.ImageOver = null;
			this.button_exit.ImagePressed = null;
			this.button_exit.Location = new Point(3, 3);
			this.button_exit.Name = "button_exit";
			this.button_exit.Size = new Size(52, 52);
			this.button_exit.TabIndex = 5;
			this.button_exit.Text = "Exit";
			this.button_exit.TextAlign = ContentAlignment.BottomCenter;
			this.button_exit.UseVisualStyleBackColor = false;
			this.button_exit.Click += new EventHandler(this.button_exit_Click);
			//
			// button_apply
			//
			this.button_apply.BackColor = Color.FromArgb(116, 198, 239);
			this.button_apply.Dock = DockStyle.Right;
			this.button_apply.FlatStyle = FlatStyle.Flat;
			this.button_apply.Font = new Font("맑은 고딕", 9F);
			this.button_apply.ForeColor = Color.White;
			this.button_apply.Image = Properties.Resources.button_ok;
			this.button_apply.ImageAlign = ContentAlignment.BottomCenter;
			this.button_apply.ImageOver = null;
			this.button_apply.ImagePressed = null;
			this.button_apply.Location = new Point(335, 3);
			this.button_apply.Name = "button_apply";
			this.button_apply.Size = new Size(52, 52);
			this.button_apply.TabIndex = 3;
			this.button_apply.Text = "Apply";
			this.button_apply.TextAlign = ContentAlignment.BottomCenter;
			this.button_apply.UseVisualStyleBackColor = false;
			this.button_apply.Click += new EventHandler(this.button_apply_Click);
			//
			// ProgramPreferencesForm
			//
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = Color.FromArgb(13, 122, 191);
			this.ClientSize = new Size(400, 439);
			this.ControlBox = false;
			this.Controls.Add(this.panel_main);
			this.Font = new Font("맑은 고딕", 9F);
			this.ForeColor = Color.FromArgb(52, 50, 24);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Margin = new Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = TAG;
			this.Padding = new Padding(5, 22, 5, 4);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = " ";
			panel_top.ResumeLayout(false);
			flowLayoutPanel_homepage.ResumeLayout(false);
			flowLayoutPanel_homepage.PerformLayout();
			flowLayoutPanel_mail.ResumeLayout(false);
			flowLayoutPanel_mail.PerformLayout();
			this.panel_main.ResumeLayout(false);
			this.panel_bottom.ResumeLayout(false);
			this.panel_notice.ResumeLayout(false);
			this.panel_notice.PerformLayout();
			this.flowLayoutPanel_center.ResumeLayout(false);
			this.flowLayoutPanel_center.PerformLayout();
			this.flowLayoutPanel_language.ResumeLayout(false);
			this.flowLayoutPanel_language.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
