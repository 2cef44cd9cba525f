/*
 * Receives project files (.scp) from other machines and opens the reports they point to. On load
 * the user picks a connection type: over the internet the form connects as a TCP client to a fixed
 * server, asks for an ID, sends alive packets from a timer and reads download packets on a reader
 * thread; on a LAN it listens on the local IPv4 address and reads upload packets on one thread per
 * connecting client. Each received file is written to the temp folder, its path appended to
 * mSCPFilePath and a name appended to listBox_report, so both lists share indexes. Opening an item
 * loads the project and shows its report, first downloading and unpacking the content zip when the
 * report file is missing, using a content list fetched on a background thread at load.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using com.bridara.common;
using com.bridara.scapp.common;
using com.bridara.scapp.model;
using com.bridara.scapp.uicommon;
using com.bridara.scapp;
using com.bridara.sc_file_bridge;
using System.Net;
using System.ComponentModel;
using System.Drawing;

namespace ScReportShare
{
	public partial class MainForm : Form
	{
		const string TAG						= "MainForm";
		const string SERVER_ADDRESS				= "fileserver.example";
		/// <summary>
		/// The same port is used to connect to the server in internet mode and to listen in LAN
		/// mode.
		/// </summary>
		const int PORT_NUM						= 8001;
		//Error Code List
		const int ERR_SUCCESS					= 0;
		/// <summary>
		/// Returned by initComm_Internet and initComm_Lan; any value other than ERR_SUCCESS makes
		/// MainForm_Load show an error dialog and close the form.
		/// </summary>
		const int ERR_CANT_CONNECT_SERVER		= -1;
		const int ERR_CONNECTION_CLOSED			= -2;
		const int ERR_CANT_CONNECT_LOCAL		= -3;

		/// <summary>
		/// Text shown in label_uid: null until a SET_ID packet arrives in internet mode, or the
		/// local IPv4 address in LAN mode; while it is null the alive timer keeps sending ID
		/// requests.
		/// </summary>
		string						mUID = null;
		/// <summary>
		/// Same signature as ContentDownloadProgressChanged, so that handler can re-invoke itself
		/// on the UI thread.
		/// </summary>
		delegate void ContentDownloadProgressCall(object sender, DownloadProgressChangedEventArgs e);
		bool						mNewWindow = false;
		/// <summary>
		/// Project picked in menuItemOpen_Click; ContentDownloadCompleted opens its report once the
		/// asynchronous download ends, so it is set before startContentDownload is called.
		/// </summary>
		ScProject					mTargetProject = null;

		/// <summary>
		/// Receive buffer for the server connection; serverConnectThread pushes each Read's bytes
		/// here and then calls parsePacket until it returns null.
		/// </summary>
		ByteCircularBuffer			mBuffer;

		TcpClient					mClient;
		NetworkStream				mClientStream;

		TcpListener					mLocalServer;
		/// <summary>
		/// Loop flag of localListeningThread; FormClosing clears it before stopping the listener,
		/// so the exception from the interrupted accept is caught and the loop then exits.
		/// </summary>
		bool						mLocalServerRun;

		System.Windows.Forms.Timer	mAliveTimer;

		/// <summary>
		/// Temp file paths in the same order as listBox_report.Items; an item's index in the list
		/// box is its index here.
		/// </summary>
		List<string>				mSCPFilePath = null;
		/// <summary>
		/// Report window reused by openReportForm unless the new-window option is checked or the
		/// window was closed.
		/// </summary>
		ReportForm					mSaveReporForm = null;
		Thread						mRemoteListDownloadThread = null;
		/// <summary>
		/// Local list is read from the content folder at load; the remote list stays null until the
		/// background download succeeds, and is null again after a failed download.
		/// </summary>
		ContentDescriptorList		mLocalContentList = null;
		ContentDescriptorList		mRemoteContentList = null;

		int mSelectIndex;

		/// <summary>
		/// Shown only by a right-click on a list item; the three items act on the selected index.
		/// </summary>
		ContextMenuStrip			mContextMenu;
		ToolStripMenuItem			mMenuItemOpen;
		ToolStripMenuItem			mMenuItemSave;
		ToolStripMenuItem			mMenuItemDelete;

		enum MODE
		{
			INTERNET = 0,
			LAN = 1,
		}
		
		/// <summary>
		/// InitializeComponent must run first because initControls and initText use the controls it
		/// creates; initText then replaces the default texts only when StringRes is ready.
		/// </summary>
		public MainForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			initControls ();
			initText ();
			
			mSCPFilePath = new List<string> ();
			mBuffer = new ByteCircularBuffer (8096, true);
		}
		
		void initControls ()
		{
			mMenuItemOpen = new ToolStripMenuItem ();
			mMenuItemOpen.Click += new EventHandler (menuItemOpen_Click);
			mMenuItemOpen.Text = "Open";
			
			mMenuItemSave = new ToolStripMenuItem ();
			mMenuItemSave.Click += new EventHandler (menuItemSave_Click);
			mMenuItemSave.Text = "Save";
			
			mMenuItemDelete = new ToolStripMenuItem ();
			mMenuItemDelete.Click += new EventHandler (menuItemDelete_Click);
			mMenuItemDelete.Text = "Delete";
			
			mContextMenu = new ContextMenuStrip ();
			mContextMenu.Items.AddRange (
				new System.Windows.Forms.ToolStripItem [] {
					mMenuItemOpen, mMenuItemSave, mMenuItemDelete
				}
			);
			
			listBox_report.MouseDown += new MouseEventHandler (this.listBox_report_MouseDown);
		}
		
		/// <summary>
		/// Selects the row under the pointer before showing the menu, so Open, Save and Delete read
		/// that row through SelectedIndex; IndexFromPoint gives -1 on empty space, and the menu is
		/// hidden.
		/// </summary>
		void listBox_report_MouseDown (object sender, MouseEventArgs e)
		{
			// Trap the right-click
			if (e.Button != MouseButtons.Right) return;

			// Find the row that was clicked
			int index = listBox_report.IndexFromPoint (e.Location);
			if (index != -1) {
				listBox_report.SelectedIndex = index;
				mContextMenu.Show (Cursor.Position);
				mContextMenu.Visible = true;
			} else {
				mContextMenu.Visible = false;
			}
		}

		private void menuItemOpen_Click(object sender, System.EventArgs e)
		{
			if (listBox_report.SelectedIndex == -1) {
				return;
			}
			// The selected index reaches the received file through the parallel mSCPFilePath list.
			FileStream fileStream = new FileStream (mSCPFilePath[listBox_report.SelectedIndex], FileMode.Open);
			ScProject project = ScProject.LoadFile (fileStream, Program.APP_DIR.APP_DATA__TEMP, false);
			fileStream.Close ();
			mTargetProject = project;
			// GetFullPath resolves ".." segments, so the containment check sees the real target; a
			// report path such as "..\x.pdf" resolves outside the content folder and the open
			// stops.
			string reportFullPath = Path.GetFullPath (Program.APP_DIR.APP_DATA__CONTENT.FullName + "\\"+ project.mReportPath);
			if (!isInsideContentFolder (reportFullPath)) {
				Log.e (TAG, "Report path is outside the content folder: " + project.mReportPath);
				return;
			}
			FileInfo contentZipFile = new FileInfo (reportFullPath);
			if (!contentZipFile.Exists) {
				if (DialogResult.Yes == MessageBox.Show(StringRes.get (-1940104757),StringRes.get (1288049828),MessageBoxButtons.YesNo)) {
					// The remote list can still be null if the background list download has not
					// finished or has failed.
					if (mRemoteContentList == null) {
						Log.e (TAG, "Remote content list is not available");
						return;
					}
					ContentDescriptor content = mRemoteContentList.get (project.mContentID);
					startContentDownload (content);
				}
			} else {
				openReportForm (project);
			}
		}
		
		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			// Copies the received temp file to the chosen name; overwrite is true because the
			// dialog has already asked about replacing an existing file, and copy errors are only
			// logged.
			string sourceFilePath = mSCPFilePath[listBox_report.SelectedIndex];
			SaveFileDialog dialog = new SaveFileDialog ();
			dialog.Filter = "Project File|*.scp";
			dialog.Title = "Save a Project File";
			dialog.AddExtension = true;
			dialog.OverwritePrompt = true;
			DialogResult result = dialog.ShowDialog();
			if (DialogResult.OK != result) {
				return;
			}
			try {
				File.Copy (sourceFilePath, dialog.FileName, true);
			} catch (Exception excep) {
				Log.e (TAG, excep.ToString ());
			}
		}
		
		/// <summary>
		/// The path is removed first: removing the selected item from the list box changes
		/// SelectedIndex, so the second call would no longer see the same index.
		/// </summary>
		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			mSCPFilePath.RemoveAt (listBox_report.SelectedIndex);
			listBox_report.Items.RemoveAt (listBox_report.SelectedIndex);
		}

		/// <summary>
		/// Without StringRes the texts from the designer and initControls stay as they are.
		/// </summary>
		private void initText()
		{
			if (!StringRes.isInitialized())
				return;
			
			FontManager fontManager = FontManager.getInstance ();
			
			this.Text = StringRes.get (143220871);
			checkBox_new_window.Text = StringRes.get (1862100498);
			checkBox_new_window.Font = fontManager.DIALOG_FONT_CONTENT_STRONG.getFont ();
			label_uid.Text = StringRes.get (-1506327279);
			label_uid.Font = fontManager.APP_FONT_FILE_MENU.getFont ();
			
			mMenuItemOpen.Text = StringRes.get (-1549082815);
			mMenuItemSave.Text = StringRes.get (-1549041700);
			mMenuItemDelete.Text = StringRes.get (800149554);
		}
		
		/// <summary>
		/// Asks for the connection type, starts the matching connection, then prepares the local
		/// content list and starts the remote list download; Cancel closes the form at once.
		/// </summary>
		void MainForm_Load(object sender, EventArgs e)
		{
			Log.i (TAG, "MainForm_Load");
			ConnTypeSelectDialog dialog = new ConnTypeSelectDialog ();
			DialogResult result = dialog.ShowDialog ();
			if (result == DialogResult.Cancel) {
				Close ();
				return;
			}
			// Holds one of the ERR_ codes, not a count or flag.
			int serverConnected = 0;
			if (dialog.isExternal) {
				serverConnected = initComm_Internet ();
			} else {
				serverConnected = initComm_Lan ();
			}
			if (serverConnected != ERR_SUCCESS) {
				string mainMsg = StringRes.get (-902925280);
				string subMsg = StringRes.get (-1584921351);
				InputDialog inputDialog = new InputDialog(mainMsg,InputType.ONLY_ALPHANUMERIC,subMsg,InputDialogButtons.OneButton);
				inputDialog.ShowDialog ();
				Close ();
			}

			FileInfo localContentListFile = new FileInfo (Program.APP_DIR.APP_DATA__CONTENT.FullName+"\\resource_files.xml");
			// When the file is missing, an empty list bound to the same file path is built and
			// onDeserialized is called on it by hand.
			if (localContentListFile.Exists) {
				mLocalContentList = ContentDescriptorList.deserialize (localContentListFile);
			} else {
				mLocalContentList = new ContentDescriptorList ();
				mLocalContentList.mList = new List<ContentDescriptor> ();
				mLocalContentList.mFile = localContentListFile;
				mLocalContentList.onDeserialized();
			}
			
			// The remote list is fetched on its own thread so that HTTP does not block the form
			// while it loads.
			mRemoteListDownloadThread = new Thread (thread_proc_downloadListFile);
			mRemoteListDownloadThread.Name = "ContentListFileDownloadThread";
			mRemoteListDownloadThread.Start();
		}
		
		/// <summary>
		/// Stops the alive timer, closes the server connection and ends the LAN accept loop; each
		/// step is skipped when that mode was not started.
		/// </summary>
		void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (mAliveTimer != null) {
				mAliveTimer.Stop();
			}
			if (mClient != null && mClient.Connected) {
				mClient.Close ();
			}
			if(mLocalServer != null) {
				mLocalServerRun = false;
				mLocalServer.Stop();
			}
		}
		
		/// <summary>
		/// Resolves the server to an IPv4 address, connects, takes the stream, asks for an ID, then
		/// starts the alive timer and the reader thread; any step that fails returns its error code
		/// without starting the timer or thread.
		/// </summary>
		int initComm_Internet()
		{
			//create client(local) tcp connection
			IPAddress tempIP = getServerIpAddr ();
			if (tempIP == null) {
				Log.e ("TCP Connect", "Server name can't resolve");
				return ERR_CANT_CONNECT_SERVER;
			}
			mClient = new TcpClient ();
			try {
				mClient.Connect (tempIP, PORT_NUM);
			} catch (SocketException se) {
				Log.e ("TCP Connect", "SocketException: " + se.Message);
				return ERR_CANT_CONNECT_SERVER;
			}
			try {
				mClientStream = mClient.GetStream ();

			} catch (InvalidOperationException ioe) {
				Log.e ("TCP Connect", "InvalidOperationException: " + ioe.Message);
				return ERR_CONNECTION_CLOSED;
			}
			// If this request is lost, the alive timer repeats it on each tick until SET_ID sets
			// mUID.
			requestID ();
			if (mClient.Connected) {
				Log.i ("Mainform", "read thread start");
				// A Windows Forms timer ticks on the UI thread, so timer_Alive_Elapsed runs there
				// while serverConnectThread reads on its own thread.
				mAliveTimer = new System.Windows.Forms.Timer ();
				mAliveTimer.Interval = 1000;
				mAliveTimer.Tick +=new EventHandler(timer_Alive_Elapsed);
				mAliveTimer.Start ();
				//start read
				Thread serverThread = new Thread (serverConnectThread);
				serverThread.Start ();
			}
			return ERR_SUCCESS;
		}

		/// <summary>
		/// Uses the first local IPv4 address both as the shown ID and as the listening address,
		/// then starts the accept loop on a separate thread.
		/// </summary>
		int initComm_Lan()
		{
			IPAddress localAddress = getLocalIpAddr ();
			if (localAddress == null) {
				Log.e ("TCP Server", "Local Ipaddr can't resolve");
				return ERR_CANT_CONNECT_LOCAL;
			}
			mUID = localAddress.ToString ();
			updateServerUID ();

			try {
				mLocalServer = new TcpListener (localAddress, PORT_NUM);
				mLocalServer.Start ();
			} catch (Exception e) {
				Log.i ("Send", e.ToString ());
				return ERR_CANT_CONNECT_LOCAL;
			}
			mLocalServerRun = true;

			Thread localThread = new Thread (localListeningThread);
			localThread.Start ();
			
			return ERR_SUCCESS;
		}

		/// <summary>
		/// Sends the get-ID packet; write errors are swallowed, and the listed exceptions are the
		/// expected ones.
		/// </summary>
		void requestID()
		{
			byte[] data = PacketGetID.getInstance ().getBytes ();
			try {
				mClientStream.Write (data, 0, data.Length);
				Log.i ("Send", "send request id to server");
			} catch {
				/* about Exception ==============
					 - NullReferenceException : mClientStream is null
					 - InvalidOperationException : This NetworkStream does not support writing
					 - IOException : An error occurred when accessing the socket.
					 - ObjectDisposedException : The NetworkStream is closed.
				------------------------------- */	
			}
		}

		/// <summary>
		/// First tick comes after 1000 ms; while mUID is null each tick only re-sends the ID
		/// request, and once an ID exists the interval becomes 10000 ms and each tick sends one
		/// alive packet, so alive packets follow every 10 seconds.
		/// </summary>
		void timer_Alive_Elapsed(object sender, EventArgs e)
		{
			Log.i ("Timer", "elapsed event");
			if (mUID == null) {
				requestID ();
				return;
			}
			/* Change timer interval to 10sec */
			mAliveTimer.Interval = 10000; 

			byte[] data = PacketAlive.getInstance ().getBytes ();
			try {
				mClientStream.Write (data, 0, data.Length);
				Log.i ("Send", "send alive to server");
			} catch {
				/* about Exception ==============
					 - NullReferenceException : mClientStream is null
					 - InvalidOperationException : This NetworkStream does not support writing
					 - IOException : An error occurred when accessing the socket.
					 - ObjectDisposedException : The NetworkStream is closed.
				------------------------------- */
			}
		}
		
		/// <summary>
		/// Runs until Read throws an IOException or ObjectDisposedException, or returns 0 while
		/// IsConnected reports false; closing the client in FormClosing ends it through these
		/// exceptions.
		/// </summary>
		void serverConnectThread()
		{
			Byte[] data = new Byte[4096];
			while (true) {
				int recvSize = 0;
				try {
					recvSize = mClientStream.Read (data, 0, data.Length);
				} catch (System.IO.IOException ioe) {
					Log.e ("peerThread_proc", "socket is closed" + ioe.Message);
					break;
				} catch (System.ObjectDisposedException ode) {
					Log.e ("peerThread_proc", "networkstream is closed" + ode.Message);
					break;
				}
				if (0 < recvSize) {
					Log.i ("Read", "read start from " + ((System.Net.IPEndPoint)mClient.Client.RemoteEndPoint).Address.ToString ());
					mBuffer.pushBytes (data, 0, recvSize);
					PacketBase packet;
					// One Read can hold several packets, so parsing repeats until parsePacket
					// returns null.
					while ((packet = PacketBase.parsePacket (mBuffer, mClient.Client, mClientStream)) != null) {
						switch (packet.getType ()) {
						case PacketType.SET_ID:
							{
								PacketSetID Pkt_setID = (PacketSetID)packet;
								mUID = Pkt_setID.getID ();
								updateServerUID ();
							}
							break;
						case PacketType.ALIVE:
							break;
						case PacketType.UPLOAD:
							break;
						case PacketType.DOWNLOAD:
							{
								PacketDownload packetDownload = (PacketDownload)packet;
								// The tick count makes a new file name for each received packet in
								// the temp folder.
								String scpFilePath = Program.APP_DIR.APP_DATA__TEMP.FullName + "\\" + System.DateTime.Now.Ticks.ToString () + ".scp";
								BinaryWriter binaryWriter = new BinaryWriter (new FileStream (scpFilePath, FileMode.Create));
								binaryWriter.Write (packetDownload.getRawFile ());
								binaryWriter.Close ();
								// The path is added before the list item so the two lists keep the
								// same indexes.
								mSCPFilePath.Add (scpFilePath);

								addListItem (packetDownload.getNick());
							}
							break;
						}
					}
				} else {
					if (!mClient.Client.IsConnected ()) {
						break;
					}
				}
			}
		}

		/// <summary>
		/// Each accepted client gets its own background thread; socket and invalid-operation errors
		/// are ignored and the loop checks mLocalServerRun again.
		/// </summary>
		void localListeningThread()
		{
			while(mLocalServerRun) {
				try {

					Log.i ("serverThread_proc", "AcceptTcpClient");
					TcpClient client = mLocalServer.AcceptTcpClient();
					Thread thread = new Thread (new ParameterizedThreadStart (localConnectThread));
					thread.IsBackground = true;
					thread.Start (client);
				} catch (SocketException se) {
					SocketError errorCode = se.SocketErrorCode;
				} catch (InvalidOperationException ioe) {
					
				}
			}
		}
		
		void localConnectThread(Object param)
		{
			TcpClient client = (TcpClient)param;
			NetworkStream clientStream = client.GetStream ();
			// A per-connection buffer; this local hides the mBuffer field, which belongs to the
			// server connection.
			ByteCircularBuffer mBuffer = new ByteCircularBuffer (8096, true);
			
			byte[] data = new Byte[4096];
			while (true) {
				int recvSize = 0;
				try {
					recvSize = clientStream.Read (data, 0, data.Length);
				} catch (System.IO.IOException ioe) {
					Log.e ("localConnectThread", "socket is closed"+ioe.Message);
					break;
				} catch (System.ObjectDisposedException ode) {
					Log.e ("localConnectThread", "networkstream is closed"+ode.Message);
					break;
				}
				if (0 < recvSize) {
					Log.i ("Read", "read start from " + ((System.Net.IPEndPoint)client.Client.RemoteEndPoint).Address.ToString ());
					mBuffer.pushBytes (data, 0, recvSize);
					PacketBase packet = PacketBase.parsePacket (mBuffer, client.Client, clientStream);
					if (packet != null) {
						switch (packet.getType ()) {
						case PacketType.UPLOAD:
							PacketUpload packet_upload = (PacketUpload)packet;
							String scpFilePath = Program.APP_DIR.APP_DATA__TEMP.FullName + "\\" + System.DateTime.Now.Ticks.ToString () + ".scp";
							BinaryWriter binaryWriter = new BinaryWriter (new FileStream (scpFilePath, FileMode.Create));
							binaryWriter.Write (packet_upload.getRawFile ());
							binaryWriter.Close ();
							
							mSCPFilePath.Add (scpFilePath);
							// The sender's ClientID becomes the list text for the uploaded file.
							addListItem (packet_upload.ClientID);
							break;
						}
					}
				} else {
					if (!client.Client.IsConnected()) {
						break;
					}
				}
			}
			// Reached only after the read loop breaks; the stream and client are closed here by
			// this thread.
			clientStream.Close ();
			client.Close ();
			Log.i ("localConnectThread", "Connection Closed");
		}
		
		/// <summary>
		/// Deletes any old temp copy, downloads the content list synchronously on this thread and
		/// parses it into mRemoteContentList; on any exception the remote list is set to null.
		/// </summary>
		void thread_proc_downloadListFile()
		{
			string downloadUrl = ContentDescriptor.getListFileDownloadUrl (ContentDescriptor.Type.Content);
			FileInfo contentListFile = new FileInfo (Program.APP_DIR.APP_DATA__TEMP.FullName+"\\resource_files.xml");
			Log.d(TAG, "Start Download " + downloadUrl);
			try {
				if(contentListFile.Exists) {
					contentListFile.Delete();
				}
				WebClient webClient = new WebClient();
				webClient.DownloadFile(downloadUrl,contentListFile.FullName);
				webClient.Dispose();
				webClient = null;
				contentListFile.Refresh(); // Exists was read (and kept) before the download
				if(contentListFile.Exists) {
					mRemoteContentList = ContentDescriptorList.deserialize(contentListFile);
					Log.i(TAG, "Download Complete " + downloadUrl);
				}
			} catch (Exception excep) {
				Log.e(TAG, excep.ToString());
				mRemoteContentList = null;
			}
			// Cleared when the thread finishes, whether the download succeeded or not.
			mRemoteListDownloadThread = null;
		}
		
		/// <summary>
		/// Called from the receive threads; Invoke runs the add on the UI thread and blocks the
		/// caller until it is done.
		/// </summary>
		public void addListItem(string nick)
		{
			MethodInvoker methodInvoker = null;
			if (this.InvokeRequired) {
				if(methodInvoker == null) {
					methodInvoker = new MethodInvoker( delegate {
						listBox_report.Items.Add(nick);
					});
				}
				Invoke (methodInvoker);
			}
		}

		//work is Windows GUI Thread
		public void updateServerUID()
		{
			// Re-invokes itself through Invoke when called from a receive thread, so the label is
			// only changed on the UI thread, at a larger 40 pt font.
			if (this.InvokeRequired) {
				this.Invoke (new Action(updateServerUID));
			} else {
				label_uid.Font = new System.Drawing.Font (label_uid.Font.FontFamily, 40.0F);
				label_uid.Text = mUID;
			}
		}
		
		void checkBox_new_window_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (checkBox_new_window.Checked) {
				mNewWindow = true;
			} else {
				mNewWindow = false;
			}
		}

		/// <summary>
		/// Repeats the content-folder check because this method is also reached from
		/// ContentDownloadCompleted with mTargetProject.
		/// </summary>
		void openReportForm(ScProject project)
		{
			string pdfPath = Path.GetFullPath (Path.Combine (Program.APP_DIR.APP_DATA__CONTENT.FullName, project.mReportPath));
			if (!isInsideContentFolder (pdfPath)) {
				Log.e (TAG, "Report path is outside the content folder: " + project.mReportPath);
				return;
			}
			
			// A new window is made when the option is checked or the saved one is missing or
			// disposed; otherwise the saved window is reloaded with the project.
			if (mNewWindow || mSaveReporForm == null || mSaveReporForm.IsDisposed) {
				ReportForm reportForm = new ReportForm ();
				reportForm.open (project, (string)listBox_report.SelectedItem);
				reportForm.Show ();
				mSaveReporForm = reportForm;
			} else {
				mSaveReporForm.open (project, (string)listBox_report.SelectedItem);
				mSaveReporForm.Refresh();
			}
		}
		
		/// <summary>
		/// Deletes any old zip and unpacked folder, then starts an asynchronous download; the
		/// descriptor passed as user state comes back in ContentDownloadCompleted as e.UserState.
		/// </summary>
		void startContentDownload (ContentDescriptor content)
		{
			string downloadUrl = content.getDownloadUrl (ContentDescriptor.Type.Content);
			FileInfo destZipFile = content.getZipFile (ContentDescriptor.Type.Content);
			DirectoryInfo unpackDirectory = content.getUnpackDirectory (ContentDescriptor.Type.Content);
			
			Log.d (TAG, "Start Download " + downloadUrl);
			try {
				if (destZipFile.Exists) {
					destZipFile.Delete ();
				}

				if (unpackDirectory.Exists) {
					unpackDirectory.Delete (true);
				}

				WebClient webClient = new WebClient ();
				webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler (ContentDownloadProgressChanged);
				webClient.DownloadFileCompleted += new AsyncCompletedEventHandler (ContentDownloadCompleted);
				webClient.DownloadFileAsync (new Uri (downloadUrl), destZipFile.FullName, content);
			} catch (Exception excep) {
				Log.e (TAG, excep.ToString ());
				mRemoteContentList = null;
			}
		}

		/// <summary>
		/// On success adds the descriptor to the local list, unpacks the zip when its folder does
		/// not exist yet, deletes the folder if unpacking fails, and then opens the report of
		/// mTargetProject.
		/// </summary>
		void ContentDownloadCompleted (object sender, AsyncCompletedEventArgs e)
		{
			if (e.Cancelled || e.Error != null) {
				Log.e (TAG, e.Error != null ? e.Error.ToString () : "Content download cancelled");
				return;
			}
			ContentDescriptor content = e.UserState as ContentDescriptor;
			if (content != null) {
				mLocalContentList.add (content);
				DirectoryInfo unpackDirectory = content.getUnpackDirectory (ContentDescriptor.Type.Content);
				if (!unpackDirectory.Exists) {
					FileInfo destZipFile = content.getZipFile (ContentDescriptor.Type.Content);
					if (!ZipHelper.Decompress (destZipFile, unpackDirectory)) {
						unpackDirectory.Delete (true);
						return;
					}
				}

				openReportForm (mTargetProject);
			}
		}

		/// <summary>
		/// Runs on the UI thread, re-invoking itself there when needed, and keeps the list box
		/// disabled while a download is under 100 percent.
		/// </summary>
		void ContentDownloadProgressChanged (object sender, DownloadProgressChangedEventArgs e)
		{
			if (this.InvokeRequired) {
				// This is a worker thread so delegate the task.
				ContentDownloadProgressCall progressCall = new ContentDownloadProgressCall (ContentDownloadProgressChanged);
				this.Invoke (progressCall, new object[]{ sender, e });
			} else {
				// Setting Value one step above the target and then back makes the bar paint the
				// new value at once; at 42 percent Value goes 43 then 42, and at 100 the Maximum
				// is raised to 101 for that step and restored.
				if (e.ProgressPercentage == 100) {
					listBox_report.Enabled = true;
					progressBar_download.Maximum = e.ProgressPercentage + 1;
					progressBar_download.Value = e.ProgressPercentage + 1;
					progressBar_download.Maximum = e.ProgressPercentage;
				} else {
					listBox_report.Enabled = false;
					progressBar_download.Value = e.ProgressPercentage + 1;
				}
				progressBar_download.Value = e.ProgressPercentage;
			}
		}

		/// <summary>
		/// The separator is appended so that a sibling such as "content2\a.pdf" does not match the
		/// prefix "content"; comparison ignores case.
		/// </summary>
		private static bool isInsideContentFolder(string fullPath)
		{
			string baseDir = Path.GetFullPath (Program.APP_DIR.APP_DATA__CONTENT.FullName);
			if (!baseDir.EndsWith (Path.DirectorySeparatorChar.ToString ())) {
				baseDir += Path.DirectorySeparatorChar;
			}
			return fullPath.StartsWith (baseDir, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Returns the first IPv4 address of this host, or null when it has none.
		/// </summary>
		static IPAddress getLocalIpAddr()
		{
			IPHostEntry localIP = Dns.GetHostEntry (Dns.GetHostName ());
			foreach (IPAddress ip in localIP.AddressList) {
				if (ip.AddressFamily == AddressFamily.InterNetwork) {
					return ip;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first IPv4 address the server name resolves to, or null when none is IPv4.
		/// </summary>
		static IPAddress getServerIpAddr()
		{
			IPAddress[] ips = Dns.GetHostAddresses(SERVER_ADDRESS);
			if (ips != null) {
				foreach (IPAddress ip in ips) {
					if (ip.AddressFamily == AddressFamily.InterNetwork) {
						return ip;
					}
				}
			}
			return null;
		}
	}
}
