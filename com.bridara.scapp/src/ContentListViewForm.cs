using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using com.bridara.common;
using com.bridara.scapp.common;

namespace com.bridara.scapp
{
    /// <summary>
    /// The content list: one ContentItemControl per content of the server's list
    /// (Program.CONTENT_DOWNLOAD_URL + CONTENT_DOWNLOAD_LIST) in the content language, or of the
    /// local list while offline. Download/Update fetches the content zip, unpacks it into its
    /// content folder and records it in the local list; Open hands the id back in mOpenContentId.
    /// </summary>
    public class ContentListViewForm : Form
    {
        private const string TAG = "ContentListViewForm";

        public int mOpenContentId = -1;

        private readonly ContentDescriptorList mLocalList;
        private List<ContentDescriptor> mRemoteList;
        private List<ContentDescriptor> mItems = new List<ContentDescriptor>();
        private readonly List<WebClient> mClients = new List<WebClient>();

        private FlowLayoutPanel panel_list;

        public ContentListViewForm(ContentDescriptorList localList)
        {
            mLocalList = localList;

            Text = StringRes.GetString(ResourceIds.String.content_list_view_title);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ClientSize = new Size(410, 480);

            panel_list = new FlowLayoutPanel() { Name = "panel_list", Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button exitButton = new Button() { Name = "button_exit", Text = StringRes.GetString(ResourceIds.String.btn_exit), DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(exitButton);
            Controls.Add(panel_list);
            Controls.Add(buttons);
            CancelButton = exitButton;

            Load += (s, e) =>
            {
                fillList();
                downloadList();
            };
            FormClosing += (s, e) =>
            {
                foreach (WebClient client in mClients.ToArray()) client.CancelAsync();
            };
        }

        private ContentDescriptor localOf(int id)
        {
            return (null == mLocalList) ? null : mLocalList.get(id);
        }

        private ContentActionType typeOf(ContentDescriptor content)
        {
            ContentDescriptor local = localOf(content.getId());
            if (null == local || !local.getUnpackDirectory(ContentDescriptor.Type.Content).Exists) return ContentActionType.Download;
            return (content.mMD5HashValue == local.mMD5HashValue) ? ContentActionType.Open : ContentActionType.Update;
        }

        /// <summary>The server's list when it came, else the local one; both in the content language.</summary>
        private void fillList()
        {
            mItems = mRemoteList;
            if (null == mItems)
            {
                mItems = (null == mLocalList || null == mLocalList.mList) ? new List<ContentDescriptor>() : mLocalList.getElementByLocale(SupportLanguage.ContentLanguage);
            }

            panel_list.SuspendLayout();
            foreach (Control old in panel_list.Controls) old.Dispose();
            panel_list.Controls.Clear();
            foreach (ContentDescriptor content in mItems)
            {
                ContentItemControl item = new ContentItemControl(content, typeOf(content));
                item.ItemClick += item_Click;
                item.ItemClick_delete += item_DeleteClick;
                panel_list.Controls.Add(item);
            }
            panel_list.ResumeLayout();
        }

        private ContentDescriptor itemOf(int id)
        {
            return mItems.Find(c => c.getId() == id);
        }

        // Download events come through the caller's synchronization context; without a UI one
        // they arrive on a pool thread, so they are handed to the form's thread here.
        private void onUi(MethodInvoker action)
        {
            if (IsDisposed || !IsHandleCreated) return;
            if (InvokeRequired) BeginInvoke(action);
            else action();
        }

        private WebClient newClient()
        {
            WebClient client = new WebClient() { Encoding = Encoding.UTF8 };
            mClients.Add(client);
            return client;
        }

        private void endClient(WebClient client)
        {
            mClients.Remove(client);
            client.Dispose();
        }

        private void downloadList()
        {
            WebClient client = newClient();
            client.DownloadStringCompleted += (s, e) => onUi(() =>
            {
                endClient(client);
                if (e.Cancelled || IsDisposed) return;
                try
                {
                    if (null != e.Error) throw e.Error;
                    XmlSerializer serializer = new XmlSerializer(typeof(ContentDescriptorList));
                    ContentDescriptorList remote = (ContentDescriptorList)serializer.Deserialize(new StringReader(e.Result));
                    mRemoteList = (null == remote.mList) ? new List<ContentDescriptor>() : remote.getElementByLocale(SupportLanguage.ContentLanguage);
                    fillList();
                }
                catch (Exception ex)
                {
                    Log.e(TAG, ex.ToString());
                    Toast.makeText(StringRes.GetString(ResourceIds.String.toast_content_download_fail), 3000, Toast.MsgType.ERROR).show();
                }
            });
            client.DownloadStringAsync(new Uri(Program.CONTENT_DOWNLOAD_URL + Program.CONTENT_DOWNLOAD_LIST));
        }

        private void item_Click(object sender, ContentItemClickEventArgs e)
        {
            ContentItemControl item = (ContentItemControl)sender;
            ContentDescriptor content = itemOf(e.mContentId);
            if (null == content) return;

            switch (e.mType)
            {
                case ContentActionType.Open:
                    mOpenContentId = e.mContentId;
                    DialogResult = DialogResult.OK;
                    Close();
                    break;
                case ContentActionType.Download:
                case ContentActionType.Update:
                    if (null != mLocalList) startDownload(item, content);
                    break;
            }
        }

        private void startDownload(ContentItemControl item, ContentDescriptor content)
        {
            FileInfo zipFile = content.getZipFile(ContentDescriptor.Type.Content);
            item.setType(ContentActionType.Downloading);
            WebClient client = newClient();
            client.DownloadProgressChanged += (s, e) => onUi(() =>
            {
                if (!item.IsDisposed) item.setProgress(Math.Max(0, Math.Min(100, e.ProgressPercentage)));
            });
            client.DownloadFileCompleted += (s, e) => onUi(() =>
            {
                endClient(client);
                if (e.Cancelled || IsDisposed) return;
                bool ok = unpack(content, zipFile, e.Error);
                if (!ok) Toast.makeText(StringRes.GetString(ResourceIds.String.toast_content_download_fail), 3000, Toast.MsgType.ERROR).show();
                if (!item.IsDisposed) item.setType(typeOf(content));
            });
            client.DownloadFileAsync(new Uri(content.getDownloadUrl(ContentDescriptor.Type.Content)), zipFile.FullName);
        }

        /// <summary>Unpacks the zip into the content's folder (replacing an older copy) and records it locally.</summary>
        private bool unpack(ContentDescriptor content, FileInfo zipFile, Exception error)
        {
            bool ok = false;
            try
            {
                if (null != error) throw error;
                DirectoryInfo unpackDir = content.getUnpackDirectory(ContentDescriptor.Type.Content);
                if (unpackDir.Exists) unpackDir.Delete(true);
                ok = ZipHelper.Decompress(zipFile, unpackDir);
                if (ok)
                {
                    content.setDownloaded();
                    mLocalList.add(content);
                }
            }
            catch (Exception ex)
            {
                Log.e(TAG, ex.ToString());
            }

            zipFile.Refresh();
            if (zipFile.Exists) zipFile.Delete();
            return ok;
        }

        private void item_DeleteClick(object sender, ContentItemClickEventArgs_delete e)
        {
            ContentDescriptor local = localOf(e.mContentId);
            if (null == local) return;
            try
            {
                DirectoryInfo unpackDir = local.getUnpackDirectory(ContentDescriptor.Type.Content);
                if (unpackDir.Exists) unpackDir.Delete(true);
            }
            catch (IOException ex)
            {
                Log.e(TAG, ex.ToString());
            }
            mLocalList.remove(local);

            ContentDescriptor content = itemOf(e.mContentId);
            if (null == content) fillList();
            else ((ContentItemControl)sender).setType(typeOf(content));
        }
    }
}
