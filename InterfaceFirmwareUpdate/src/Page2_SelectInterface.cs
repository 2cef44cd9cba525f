/*
 * Lets the user pick one of ten device types from image radio buttons, each carrying its
 * DEVICE_TYPE in its Tag. Checking a button runs selectInterface, which lights up the USB picture
 * alone or both USB and Bluetooth pictures and then enables every navigation button. On Next, the
 * choice is written into the shared UpgradeProcessObj before moving to the connect page. init must
 * run before any click, because every handler uses the notifier and process object it stores.
 */
using com.bridara.scapp.uicommon;
using System.Windows.Forms;
using System.Collections.Generic;
using com.bridara.scsdk;
using com.bridara.common;

namespace InterfaceFirmwareUpdate
{
	public partial class Page2_SelectInterface : UserControl, PageHandler
	{
		private const string TAG = "Page2_SelectInterface";

		private UpgradeProcessObj mPObj = null;
		private PageNavigateNotifier mNotifier = null;

		/// <summary>
		/// When init sets this, the page skips user selection entirely.
		/// </summary>
		private bool iswlsensor  = false;

		public Page2_SelectInterface()
		{
			InitializeComponent();

			initControls();
			initText();
		}

		/// <summary>
		/// Resets the page on each visit: unchecks all buttons, greys both connection pictures,
		/// clears the selection, and allows only Back and Cancel until a type is chosen.
		/// </summary>
		public void init(UpgradeProcessObj obj, PageNavigateNotifier notifier, bool iswirelesssensor = false)
		{
			mPObj = obj;
			mNotifier = notifier;
			iswlsensor = iswirelesssensor;

			mNotifier.setPageState(this, PageState.EnableMoveBack | PageState.EnableCancel);

			foreach(ImageRadioButton rbtn in mRadioButtons)
			{
				rbtn.Checked = false;
			}

			pictureBox_usb.Enabled = false;
			pictureBox_bluetooth.Enabled = false;

			mSelectedDeviceType = null;

			// For example, init(obj, notifier, true) sets obj.mDeviceType to Wireless and
			// navigates straight to ConnectInterfacePage.
			if(iswirelesssensor)
			{
				mSelectedDeviceType = DEVICE_TYPE.Wireless;
				mPObj.mDeviceType = (DEVICE_TYPE)mSelectedDeviceType;
				mNotifier.setPageNavigate(this, Pages.ConnectInterfacePage);
			}

		}

		
		private List<ImageRadioButton> mRadioButtons = null;
		/// <summary>
		/// Stays null until a button is checked; onMoveNext_Click unboxes it.
		/// </summary>
		private DEVICE_TYPE? mSelectedDeviceType = null;

		private void initControls()
		{
			mRadioButtons = new List<ImageRadioButton>();
			mRadioButtons.Add(button_Lite);
			mRadioButtons.Add(button_Pro);
			mRadioButtons.Add(button_Max);
			mRadioButtons.Add(button_FreeLinker);
			mRadioButtons.Add(button_FreeLinker2);
			mRadioButtons.Add(button_SmartLinker);
			mRadioButtons.Add(button_SensorBox);
			mRadioButtons.Add(button_Wireless);
			mRadioButtons.Add(button_SmartCart);
			mRadioButtons.Add(button_KDWeather);

			// Every button added above needs a Tag here, because the handler unboxes Tag to
			// DEVICE_TYPE.
			button_Lite.Tag = DEVICE_TYPE.ScLite;
			button_Pro.Tag = DEVICE_TYPE.ScPro;
			button_Max.Tag = DEVICE_TYPE.Max;
			button_FreeLinker.Tag = DEVICE_TYPE.FreeLinker;
			button_FreeLinker2.Tag = DEVICE_TYPE.FreeLinker2;
			button_SmartLinker.Tag = DEVICE_TYPE.SmartLinker;
			button_SensorBox.Tag = DEVICE_TYPE.SensorBox;
			button_Wireless.Tag = DEVICE_TYPE.Wireless;
			button_SmartCart.Tag = DEVICE_TYPE.SmartCart;
			button_KDWeather.Tag = DEVICE_TYPE.KDWeather;

			foreach(ImageRadioButton rbtn in mRadioButtons)
			{
				rbtn.CheckedChanged += button_CheckedChanged;
			}
		}

		private void initText()
		{
			label_select_interface.Text = StringRes.get(415370499);
			label_select_interface.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();

			label_connection_type.Text = StringRes.get(-556718870);
			label_connection_type.Font = FontManager.getInstance().APP_FONT_TITLE.getFont();
		}

		private void button_CheckedChanged(object sender, System.EventArgs e)
		{
			ImageRadioButton imageRButton = sender as ImageRadioButton;
			// Only the checked sender acts, so the event from a button being unchecked, including
			// the unchecking done in init, is ignored.
			if(imageRButton != null && imageRButton.Checked == true)
			{
				DEVICE_TYPE deviceType = (DEVICE_TYPE)imageRButton.Tag;
				selectInterface(deviceType);
			}
		}

		private void selectInterface(DEVICE_TYPE deviceType)
		{
			// The first four types show only the USB picture; the other six show both USB and
			// Bluetooth.
			switch (deviceType)
			{
				case DEVICE_TYPE.ScLite:
				case DEVICE_TYPE.Max:
				case DEVICE_TYPE.ScPro:
				case DEVICE_TYPE.FreeLinker:

					pictureBox_usb.Enabled = true;
					pictureBox_bluetooth.Enabled = false;

					break;
				case DEVICE_TYPE.FreeLinker2:
				case DEVICE_TYPE.SmartLinker:
				case DEVICE_TYPE.SensorBox:
                case DEVICE_TYPE.Wireless:
                case DEVICE_TYPE.SmartCart:
                case DEVICE_TYPE.KDWeather:

					pictureBox_usb.Enabled = true;
					pictureBox_bluetooth.Enabled = true;

					break;
				default:
					Log.e(TAG, "");
					return;
			}

			// Only a recognised type is stored, and only then does Next become available.
			mSelectedDeviceType = deviceType;
			mNotifier.setPageState(this, PageState.AllEnable);
		}
		
		public void onMoveNext_Click()
		{
			mPObj.mDeviceType = (DEVICE_TYPE)mSelectedDeviceType;
			mNotifier.setPageNavigate(this, Pages.ConnectInterfacePage);
		}
		
		public void onMoveBack_Click()
		{
			// Returns to the start page without recording any selection.
			mNotifier.setPageNavigate(this, Pages.StartPage);
		}
		
		public void onCancel_Click()
		{
			mNotifier.terminateAll(this);
		}

		public void leave()
		{
		}
	}
}
