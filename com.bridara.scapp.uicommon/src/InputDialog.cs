/*
 * Shows a borderless dialog with a title, an optional message, an optional text box and one of
 * several button sets, and reports the pressed button through DialogResult. The full constructor
 * picks the input mode: Confirm and the enum default hide the box, MultiLineText makes it a taller
 * multi-line box, and other types fill it with the default text. Each text change runs checkValid,
 * which asks isInputValid and then enables or disables OK and Yes. KeyPress filters characters for
 * numeric modes and maps Enter and Esc to a result and a close. Callers then read TextValue,
 * DoubleValue or IntValue, which all read the same text box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Transitions;

using com.bridara.common;
using System.Windows.Forms.VisualStyles;


// LINK TO: 입력창 Form


namespace com.bridara.scapp.uicommon
{
	public class InputDialog : Form
	{

		public const int WM_NCLBUTTONDOWN = 0xA1;  //마우스 Down 이벤트
		/// <summary>
		/// Both constants go to SendMessage in the two drag handlers; HT_CAPTION makes Windows
		/// treat the click as one on the caption bar.
		/// </summary>
		public const int HT_CAPTION = 0x2;


		/// <summary>
		/// Set once in the constructor and read by validation, key filtering and TextValue, so one
		/// text box behaves differently per type.
		/// </summary>
		private InputType mInputType;
		/// <summary>
		/// Only the Enter and Esc handling reads this, to choose which DialogResult a keystroke
		/// gives.
		/// </summary>
		private InputDialogButtons mButtons;
		#region 생성자

		/// <summary>
		/// Shows only OK and leaves the box empty.
		/// </summary>
		public InputDialog(string title, InputType type, string message)
			: this(title, type, message, InputDialogButtons.OK, null)
		{
		}

		public InputDialog(string title, InputType type, string message, InputDialogButtons buttons)
			: this(title, type, message, buttons, null)
		{
		}

		/// <summary>
		/// Title, type and buttons are fixed here; the other constructors only forward to this one.
		/// </summary>
		public InputDialog(string title, InputType type, string message, InputDialogButtons buttons, string defaultText)
		{
			this.mButtons = buttons;

			this.InitializeComponent();

			// Runs after InitializeComponent so that its fonts and labels replace the designer
			// values.
			this.initText();

			// The form's own MouseDown fires only where no child control covers the form, such as
			// the padding strip.
			this.MouseDown += new MouseEventHandler(this.FormDrag_MouseDown);

			// A null title shows an empty label, while the form Text takes the title unchanged.
			this.label_title.Text = (null == title) ? string.Empty : title;
			this.Text = title;

			this.mInputType = type;
			if (InputType.Confirm == type || default(InputType) == type)
			{
				// The flow layout skips hidden controls, so the button panel moves up and its
				// LocationChanged handler shrinks the form.
				this.textBox_input.Visible = false;
			}
			else if (InputType.MultiLineText == type)
			{
				this.textBox_input.Multiline = true;
				this.textBox_input.AcceptsReturn = true;
				// For example 29 becomes 87. Growing the box pushes the button panel down, and its
				// LocationChanged handler then enlarges the centre panel and the form.
				this.textBox_input.Height *= 3;
				this.textBox_input.ScrollBars = ScrollBars.Vertical;
				// A null default gives one empty line; otherwise each '\n' starts a new line, the
				// same character TextValue joins with.
				this.textBox_input.Lines = (null == defaultText) ? new string[] { string.Empty } : defaultText.Split(new char[] { '\n' });
				// Selecting the default text lets the first keystroke replace it.
				this.textBox_input.SelectAll();
			}
			else
			{
				this.textBox_input.Text = (null == defaultText) ? string.Empty : defaultText;
				this.textBox_input.SelectAll();
			}

			// Only null hides the label; an empty string keeps it in the layout with no text.
			if (null == message)
			{
				this.label_message.Visible = false;
			}
			else
			{
				this.label_message.Text = message;
			}

			// The button panel flows right to left in the order cancel, ok, ignore, no, yes, so
			// the visible buttons stay packed at the right; YesNo shows Yes, then No. A value with
			// no case keeps all five buttons.
			switch (buttons)
			{
				case InputDialogButtons.OK:
					this.button_no.Visible = false;
					this.button_yes.Visible = false;
					this.button_ignore.Visible = false;
					this.button_cancel.Visible = false;
					break;

				case InputDialogButtons.OKCancel:
					this.button_yes.Visible = false;
					this.button_no.Visible = false;
					this.button_ignore.Visible = false;

					break;

				case InputDialogButtons.IgnoreCancel:
					this.button_yes.Visible = false;
					this.button_no.Visible = false;
					this.button_ok.Visible = false;
					break;

				case InputDialogButtons.YesNo:
					this.button_ok.Visible = false;
					this.button_ignore.Visible = false;
					this.button_cancel.Visible = false;

					break;

				case InputDialogButtons.YesNoCancel:
					this.button_ok.Visible = false;
					this.button_ignore.Visible = false;
					break;

				case InputDialogButtons.YesNoIgnore:
					this.button_ok.Visible = false;
					this.button_cancel.Visible = false;
					break;
			}

			// Sets the first enabled state of OK and Yes. TextChanged does not fire when the text
			// stays empty, so the handler alone would leave the buttons enabled.
			this.checkValid();
		}

		/// <summary>
		/// Custom labels apply only when the array length equals the button count of the set, in
		/// the order shown (for example OKCancel takes {ok, cancel}). Otherwise the localized
		/// labels set by initText stay.
		/// </summary>
		public InputDialog(string title, InputType type, string message, InputDialogButtons buttons, string defaultText, string[] buttonText)
			: this(title, type, message, buttons, defaultText)
		{

			// A null array keeps the labels from initText or the designer.
			if (null != buttonText)
			{
				switch (buttons)
				{
					case InputDialogButtons.OK:
						if (1 == buttonText.Length)
						{
							this.button_ok.Text = buttonText[0];
						}
						break;

					case InputDialogButtons.OKCancel:
						if (2 == buttonText.Length)
						{
							this.button_ok.Text = buttonText[0];
							this.button_cancel.Text = buttonText[1];
						}
						break;


					case InputDialogButtons.IgnoreCancel:
						if (2 == buttonText.Length)
						{
							this.button_ignore.Text = buttonText[0];
							this.button_cancel.Text = buttonText[1];
						}
						break;

					case InputDialogButtons.YesNo:
						if (2 == buttonText.Length)
						{
							this.button_yes.Text = buttonText[0];
							this.button_no.Text = buttonText[1];
						}
						break;

					case InputDialogButtons.YesNoCancel:
						if (3 == buttonText.Length)
						{
							this.button_yes.Text = buttonText[0];
							this.button_no.Text = buttonText[1];
							this.button_cancel.Text = buttonText[2];
						}
						break;

					case InputDialogButtons.YesNoIgnore:
						if (3 == buttonText.Length)
						{
							this.button_yes.Text = buttonText[0];
							this.button_no.Text = buttonText[1];
							this.button_ignore.Text = buttonText[2];
						}
						break;

				}
			}

		}
		#endregion 생성자

		#region 텍스트 , 폰트 초기화
		/// <summary>
		/// If StringRes is not ready, the designer's fonts and Korean labels remain.
		/// </summary>
		private void initText()
		{
			if (false == StringRes.isInitialized())
			{
				return;
			}

			// title
			this.label_title.Font = UICommonSetting.DIALOG_FONT_TITLE;

			// message
			this.label_message.Font = UICommonSetting.DIALOG_FONT_SUB_TITLE_1; 

			// input
			this.textBox_input.Font = UICommonSetting.DIALOG_FONT_CONTENT_STRONG;

			// buttons
			this.button_ignore.Text = StringRes.get(ResourceIds.String.button_text_ignore); 
			this.button_ignore.Font = UICommonSetting.DIALOG_FONT_SUB_TITLE_2; 

			this.button_ok.Text = StringRes.get(ResourceIds.String.button_text_ok);
			this.button_ok.Font = UICommonSetting.DIALOG_FONT_SUB_TITLE_2;
			
			this.button_cancel.Text = StringRes.get(ResourceIds.String.button_text_cancel); 
			this.button_cancel.Font = UICommonSetting.DIALOG_FONT_SUB_TITLE_2;
			
			this.button_yes.Text = StringRes.get(ResourceIds.String.button_text_yes);
			this.button_yes.Font = UICommonSetting.DIALOG_FONT_SUB_TITLE_2;;
			
			this.button_no.Text = StringRes.get(ResourceIds.String.button_text_no);
			this.button_no.Font = UICommonSetting.DIALOG_FONT_SUB_TITLE_2; 

		}


		#endregion

		#region getters


		/// <summary>
		/// Multi-line text is joined with "\n" and not trimmed; single-line text is trimmed.
		/// </summary>
		public string TextValue
		{
			get
			{
				if (InputType.MultiLineText == this.mInputType)
				{
					string[] lines = this.textBox_input.Lines;
					return ArrayUtil.concat(lines, "\n");
				}
				else
				{
					// In Confirm mode the default text is never copied into the hidden box, so
					// this gives an empty string.
					return this.textBox_input.Text.Trim();
				}
				
			}
		}

		/// <summary>
		/// Any parse failure gives 0, and parsing follows the current culture.
		/// </summary>
		public double DoubleValue
		{
			get
			{
				try
				{
					// An empty box or a lone "-" throws, and the catch returns 0, the same as a
					// real zero.
					return double.Parse(this.textBox_input.Text);
				}
				catch
				{

				}
				return 0;
			}
		}

		public int IntValue
		{
			get
			{
				try
				{
					// An out-of-range value such as "99999999999" throws an OverflowException and
					// also gives 0.
					return int.Parse(this.textBox_input.Text);
				}
				catch
				{

				}

				return 0;
			}
		}

		#endregion

		#region 이벤트 핸들러

		private void flowLayoutPanel_button_LocationChanged(object sender, EventArgs e)
		{
			// Keeps both heights fitted to the button row. With the designer layout, the button
			// panel bottom is 71 + 40 = 111, plus padding 5 gives a centre panel of 116. The
			// centre panel bottom is 33 + 116 = 149, plus padding 5 gives 154, the designed
			// ClientSize.
			this.flowLayoutPanel_center.Height = this.flowLayoutPanel_button.Bottom + this.flowLayoutPanel_center.Padding.Bottom;
			// The form has no border, so its Height equals its client height and this sets the
			// client area directly.
			this.Height = this.flowLayoutPanel_center.Bottom + this.Padding.Bottom;
		}

		private void label_title_MouseDown(object sender, MouseEventArgs e)
		{
			// Unlike FormDrag_MouseDown, this reacts to any mouse button, not only the left one.
			Util.ReleaseCapture();
			// With FormBorderStyle None there is no caption. Releasing capture and posting a
			// caption click lets Windows run the normal window move.
			Util.SendMessage(this.Handle, InputDialog.WM_NCLBUTTONDOWN, InputDialog.HT_CAPTION, 0);   
		}

		//(Form 을 Drag 하여 이동할 수 있게 하는) 마우스 이벤트. 실제 구현은 랩핑한 dll 이용.
		private void FormDrag_MouseDown(object sender, MouseEventArgs e)
		{
			//마우스 왼쪽 버튼을 누른 경우
			if (e.Button == MouseButtons.Left)
			{
				//local 변수에 마우스 (x, y) 좌표 복사
				Point pt = e.Location;
				//x 좌표가 폼 너비 안에 있고
				//y 좌표가 상단 여백 안에 있는 경우에는 
				//캡션의 WM_NCLBUTTONDOWN 을 인위적으로 발생시키도록 함.
				if (0 <= pt.X && pt.X <= this.Width)
				{
					// Only the top padding strip (5 px) drags the form; the title label has its
					// own handler.
					if (0 <= pt.Y && pt.Y <= this.Padding.Top)
					{
						Util.ReleaseCapture();
						Util.SendMessage(this.Handle, InputDialog.WM_NCLBUTTONDOWN, InputDialog.HT_CAPTION, 0);
					}
				}
			}
		}


		/// <summary>
		/// Each handler sets DialogResult before Close, so the caller reads the matching result
		/// once the dialog ends.
		/// </summary>
		private void button_no_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.No;
			this.Close();
		}

		private void button_yes_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Yes;
			this.Close();
		}


		private void button_cancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void button_ok_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void button_ignore_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Ignore;
			this.Close();
		}


		//textbox 
		private void textBox_input_Keypress(object sender, KeyPressEventArgs e)
		{
			if('\r' == e.KeyChar)//엔터와 같음
			{
				// In multi-line mode Enter is not handled here, so AcceptsReturn inserts a new
				// line.
				switch (InputType.MultiLineText == this.mInputType)
				{
					// For multi-line mode control skips this case and goes on to the type switch
					// below, which has no MultiLineText case, so the key is left unhandled.
					case false:
						// With invalid input Enter leaves the dialog open.
						if (true == this.isInputValid())
						{
							// IgnoreCancel has no case here, so Enter closes without setting
							// DialogResult.
							switch (this.mButtons)
							{
								case InputDialogButtons.OK:
								case InputDialogButtons.OKCancel:
									this.DialogResult = DialogResult.OK;
									break;

								case InputDialogButtons.YesNo:
								case InputDialogButtons.YesNoCancel:
								case InputDialogButtons.YesNoIgnore:
									this.DialogResult = DialogResult.Yes;
									break;
							}
							this.Close();
						}

						return;

				}
			}
			else if (27 == e.KeyChar)// esc
			{
				// Esc always closes the dialog, whatever the button set.
				switch (this.mButtons)
				{
					// OK, YesNoCancel and YesNoIgnore have no case, so Esc closes them without
					// setting DialogResult.
					case InputDialogButtons.OKCancel:
					case InputDialogButtons.IgnoreCancel:
						this.DialogResult = DialogResult.Cancel;
						break;

					case InputDialogButtons.YesNo:
						this.DialogResult = DialogResult.No;
						break;
				}

				this.Close();
				return;
			}



			// Reached for every key except Esc, and for Enter only in multi-line mode.
			bool isEnter = '\r' == e.KeyChar;
			bool isDigit = char.IsDigit(e.KeyChar);
			// KeyPress gives Backspace as character 8, so it must pass the filters or the user
			// could not delete.
			bool isBackspace = 8 == e.KeyChar; // VK_BACK
			bool isMinus = '-' == e.KeyChar;
			bool isDot = '.' == e.KeyChar;
			string currText = this.textBox_input.Text;

			switch (this.mInputType)
			{
				case InputType.NumberDouble:
					// Only the single keystroke is checked, not its position or count, so "1-2" or
					// "1..2" can still be typed. isInputValid then disables OK and Yes.
					if ((false == isDigit) && (false == isBackspace) && (false == isMinus) && (false == isDot))
					{
						// Marking the key handled stops the character from reaching the box.
						e.Handled = true;
					}
					else if ((true == isDot) && (0 == currText.Length))
					{
						// The key is not marked handled, so the dot lands after the caret: typing
						// "." into an empty box gives "0.".
						this.textBox_input.Text = "0";
						this.textBox_input.SelectionStart = this.textBox_input.Text.Length;
					}
					break;

				case InputType.NumberPositiveDouble:
					// Same as NumberDouble without the minus. Pasted text does not raise KeyPress,
					// so isInputValid still rejects negative values.
					if ((false == isDigit) && (false == isBackspace) && (false == isDot))
					{
						e.Handled = true;
					}
					else if ((true == isDot) && (0 == currText.Length))
					{
						this.textBox_input.Text = "0";
						this.textBox_input.SelectionStart = this.textBox_input.Text.Length;
					}
					break;

				case InputType.NumberInteger:
					// Allows digits, Backspace and minus only, so no decimal point can be typed.
					if ((false == isDigit) && (false == isBackspace) && (false == isMinus))
					{
						e.Handled = true;
					}
					break;

				case InputType.NumberPositiveInteger:
					// Digits and Backspace only.
					if ((false == isDigit) && (false == isBackspace))
					{
						e.Handled = true;
					}
					break;
			};

		}


		/// <summary>
		/// Returns whether the current text suits mInputType; checkValid uses it to enable buttons,
		/// and Enter uses it to decide whether to close.
		/// </summary>
		private bool isInputValid()
		{
			// Any text, including empty, is accepted.
			if (this.mInputType == InputType.TextIncludeEmpty)
			{
				return true;
			}
			// check string length
			if (this.textBox_input.Text.Length <= 0) 
			{
				return false;
			}


			switch (this.mInputType)
			{
				case InputType.NumberDouble:
					try
					{
						// For example "0." parses and passes, while "1..2" throws and disables OK
						// and Yes.
						double val = double.Parse(this.textBox_input.Text);
						return true;
					}
					catch
					{
						return false;
					}

				case InputType.NumberPositiveDouble:
					try
					{
						// Parsing follows the current culture, as DoubleValue does, so both accept
						// the same text.
						double val = double.Parse(this.textBox_input.Text);
						// Zero counts as valid.
						return (0 <= val);
					}
					catch
					{
						return false;
					}

				case InputType.NumberInteger:
					try
					{
						int val = int.Parse(this.textBox_input.Text);
						return true;
					}
					catch
					{
						return false;
					}

				case InputType.NumberPositiveInteger:
					try
					{
						// "2147483648" overflows int, throws, and counts as invalid.
						int val = int.Parse(this.textBox_input.Text);
						return (0 <= val);
					}
					catch
					{
						return false;
					}

				case InputType.Text:
					// Whitespace-only text is rejected.
					return 0 < this.textBox_input.Text.Trim().Length;

			}

			// Remaining types, such as MultiLineText, need only non-empty text.
			return true;
		}

		// 입력값 체크하여 버튼 활성화 설정
		private void checkValid()
		{
			// Confirm and the enum's default value have no input box, so validation is skipped and
			// OK and Yes stay enabled.
			if (InputType.Confirm == this.mInputType 
				|| default(InputType) == this.mInputType)
			{
				return;
			}

			// Called from the constructor and from each TextChanged, so the buttons follow every
			// edit.
			bool isValid = this.isInputValid();

			// Cancel, No and Ignore are never disabled.
			this.button_ok.Enabled = isValid;
			this.button_yes.Enabled = isValid;
		}


		//텍스트 값 입력이 유효한지 체크
		private void textBox_input_TextChanged(object sender, EventArgs e)
		{
			this.checkValid();
		}



		#endregion 이벤트 핸들러


		#region 부가기능(화면 이동 관련 등)
		//스크린 중앙에 띄우기
		public void fitToScreenCenter()
		{
			// Takes effect only if called before the form is shown; it replaces the designer's
			// CenterParent.
			this.StartPosition = FormStartPosition.CenterScreen;
		}

		#endregion


		#region 디자이너 코드


		/// <summary>
		/// The child controls sit in Controls, so base.Dispose disposes them along with the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			this.flowLayoutPanel_button = new System.Windows.Forms.FlowLayoutPanel();
			this.button_no = new System.Windows.Forms.Button();
			this.button_yes = new System.Windows.Forms.Button();
			this.button_ignore = new System.Windows.Forms.Button();
			this.button_cancel = new System.Windows.Forms.Button();
			this.button_ok = new System.Windows.Forms.Button();
			this.label_message = new System.Windows.Forms.Label();
			this.textBox_input = new System.Windows.Forms.TextBox();
			this.label_title = new System.Windows.Forms.Label();
			this.flowLayoutPanel_center = new System.Windows.Forms.FlowLayoutPanel();
			this.flowLayoutPanel_button.SuspendLayout();
			this.flowLayoutPanel_center.SuspendLayout();
			this.SuspendLayout();
			// 
			// flowLayoutPanel_button
			// 
			this.flowLayoutPanel_button.Controls.Add(this.button_cancel);
			this.flowLayoutPanel_button.Controls.Add(this.button_ok);
			this.flowLayoutPanel_button.Controls.Add(this.button_ignore);
			this.flowLayoutPanel_button.Controls.Add(this.button_no);
			this.flowLayoutPanel_button.Controls.Add(this.button_yes);
			this.flowLayoutPanel_button.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.flowLayoutPanel_button.Location = new System.Drawing.Point(5, 71);
			this.flowLayoutPanel_button.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
			this.flowLayoutPanel_button.Name = "flowLayoutPanel_button";
			this.flowLayoutPanel_button.Size = new System.Drawing.Size(390, 40);
			this.flowLayoutPanel_button.TabIndex = 3;
			this.flowLayoutPanel_button.WrapContents = false;
			this.flowLayoutPanel_button.LocationChanged += new System.EventHandler(this.flowLayoutPanel_button_LocationChanged);
			// 
			// button_no
			// 
			this.button_no.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(116)))), ((int)(((byte)(198)))), ((int)(((byte)(239)))));
			this.button_no.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_no.Font = new System.Drawing.Font("맑은 고딕", 10F, System.Drawing.FontStyle.Bold);
			this.button_no.ForeColor = System.Drawing.Color.White;
			this.button_no.Location = new System.Drawing.Point(30, 0);
			this.button_no.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.button_no.Name = "button_no";
			this.button_no.Size = new System.Drawing.Size(90, 40);
			this.button_no.TabIndex = 6;
			this.button_no.Text = "아니오";
			this.button_no.UseVisualStyleBackColor = false;
			this.button_no.Click += new System.EventHandler(this.button_no_Click);
			// 
			// button_yes
			// 
			this.button_yes.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(116)))), ((int)(((byte)(198)))), ((int)(((byte)(239)))));
			this.button_yes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_yes.Font = new System.Drawing.Font("맑은 고딕", 10F, System.Drawing.FontStyle.Bold);
			this.button_yes.ForeColor = System.Drawing.Color.White;
			this.button_yes.Location = new System.Drawing.Point(-60, 0);
			this.button_yes.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.button_yes.Name = "button_yes";
			this.button_yes.Size = new System.Drawing.Size(90, 40);
			this.button_yes.TabIndex = 5;
			this.button_yes.Text = "예";
			this.button_yes.UseVisualStyleBackColor = false;
			this.button_yes.Click += new System.EventHandler(this.button_yes_Click);
			// 
			// button_ignore
			// 
			this.button_ignore.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(116)))), ((int)(((byte)(198)))), ((int)(((byte)(239)))));
			this.button_ignore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_ignore.Font = new System.Drawing.Font("맑은 고딕", 10F, System.Drawing.FontStyle.Bold);
			this.button_ignore.ForeColor = System.Drawing.Color.White;
			this.button_ignore.Location = new System.Drawing.Point(120, 0);
			this.button_ignore.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.button_ignore.Name = "button_ignore";
			this.button_ignore.Size = new System.Drawing.Size(90, 40);
			this.button_ignore.TabIndex = 7;
			this.button_ignore.Text = "무시";
			this.button_ignore.UseVisualStyleBackColor = false;
			this.button_ignore.Click += new System.EventHandler(this.button_ignore_Click);
			// 
			// button_cancel
			// 
			this.button_cancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(116)))), ((int)(((byte)(198)))), ((int)(((byte)(239)))));
			this.button_cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_cancel.Font = new System.Drawing.Font("맑은 고딕", 10F, System.Drawing.FontStyle.Bold);
			this.button_cancel.ForeColor = System.Drawing.Color.White;
			this.button_cancel.Location = new System.Drawing.Point(300, 0);
			this.button_cancel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.button_cancel.Name = "button_cancel";
			this.button_cancel.Size = new System.Drawing.Size(90, 40);
			this.button_cancel.TabIndex = 4;
			this.button_cancel.Text = "취소";
			this.button_cancel.UseVisualStyleBackColor = false;
			this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
			// 
			// button_ok
			// 
			this.button_ok.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(116)))), ((int)(((byte)(198)))), ((int)(((byte)(239)))));
			this.button_ok.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_ok.Font = new System.Drawing.Font("맑은 고딕", 10F, System.Drawing.FontStyle.Bold);
			this.button_ok.ForeColor = System.Drawing.Color.White;
			this.button_ok.Location = new System.Drawing.Point(210, 0);
			this.button_ok.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.button_ok.Name = "button_ok";
			this.button_ok.Size = new System.Drawing.Size(90, 40);
			this.button_ok.TabIndex = 3;
			this.button_ok.Text = "확인";
			this.button_ok.UseVisualStyleBackColor = false;
			this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
			// 
			// label_message
			// 
			this.label_message.AutoSize = true;
			this.label_message.Font = new System.Drawing.Font("맑은 고딕", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
			this.label_message.Location = new System.Drawing.Point(5, 5);
			this.label_message.Margin = new System.Windows.Forms.Padding(0);
			this.label_message.Name = "label_message";
			this.label_message.Size = new System.Drawing.Size(76, 21);
			this.label_message.TabIndex = 2;
			this.label_message.Text = "message";
			// 
			// textBox_input
			// 
			this.textBox_input.Font = new System.Drawing.Font("맑은 고딕", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
			this.textBox_input.Location = new System.Drawing.Point(5, 34);
			this.textBox_input.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
			this.textBox_input.Name = "textBox_input";
			this.textBox_input.Size = new System.Drawing.Size(390, 29);
			this.textBox_input.TabIndex = 0;
			this.textBox_input.WordWrap = false;
			this.textBox_input.TextChanged += new System.EventHandler(this.textBox_input_TextChanged);
			this.textBox_input.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_input_Keypress);
			// 
			// label_title
			// 
			this.label_title.Dock = System.Windows.Forms.DockStyle.Top;
			this.label_title.Font = new System.Drawing.Font("맑은 고딕", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
			this.label_title.Location = new System.Drawing.Point(5, 5);
			this.label_title.Name = "label_title";
			this.label_title.Size = new System.Drawing.Size(400, 25);
			this.label_title.TabIndex = 4;
			this.label_title.Text = "title";
			this.label_title.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label_title_MouseDown);
			// 
			// flowLayoutPanel_center
			// 
			this.flowLayoutPanel_center.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(218)))), ((int)(((byte)(240)))), ((int)(((byte)(248)))));
			this.flowLayoutPanel_center.Controls.Add(this.label_message);
			this.flowLayoutPanel_center.Controls.Add(this.textBox_input);
			this.flowLayoutPanel_center.Controls.Add(this.flowLayoutPanel_button);
			this.flowLayoutPanel_center.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel_center.Location = new System.Drawing.Point(5, 33);
			this.flowLayoutPanel_center.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel_center.Name = "flowLayoutPanel_center";
			this.flowLayoutPanel_center.Padding = new System.Windows.Forms.Padding(5);
			this.flowLayoutPanel_center.Size = new System.Drawing.Size(400, 116);
			this.flowLayoutPanel_center.TabIndex = 5;
			this.flowLayoutPanel_center.WrapContents = false;
            // 
            // InputDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(13)))), ((int)(((byte)(122)))), ((int)(((byte)(191)))));
            this.ClientSize = new System.Drawing.Size(410, 154);
			this.ControlBox = false;
			this.Controls.Add(this.flowLayoutPanel_center);
			this.Controls.Add(this.label_title);
			this.Font = new System.Drawing.Font("맑은 고딕", 9F);
			this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(52)))), ((int)(((byte)(50)))), ((int)(((byte)(24)))));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InputDialog";
			this.Padding = new System.Windows.Forms.Padding(5);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = " ";
			this.flowLayoutPanel_button.ResumeLayout(false);
			this.flowLayoutPanel_center.ResumeLayout(false);
			this.flowLayoutPanel_center.PerformLayout();
			this.ResumeLayout(false);

		}

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// The one input control for every type; it is hidden in Confirm mode and the default mode.
		/// </summary>
		private System.Windows.Forms.TextBox textBox_input;
		private System.Windows.Forms.Button button_no;
		private System.Windows.Forms.Label label_title;
		private System.Windows.Forms.Label label_message;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_center;
		private System.Windows.Forms.Button button_yes;
		private System.Windows.Forms.Button button_cancel;
		private System.Windows.Forms.Button button_ok;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_button;
		private System.Windows.Forms.Button button_ignore;


		#endregion 디자이너 코드


	}

}
