/*
 * Runs a tray-resident options window that keeps a list of watched folders, each with its own
 * ResizeSettings, and queues newly created image files for resizing. The ResizeSettings objects
 * sit directly in the folder list box. Selecting an entry copies the previous entry's values out
 * of the controls and the new entry's values into them. OK and Apply write the whole list to an
 * XML file, which is read back at load and on Cancel. One FileSystemWatcher per folder raises
 * file_Created, which queues jobs through the UI thread only while the window is hidden. A
 * background loop polls the queue to switch tray icons, gate reopening the window and start queued
 * programs, and a second worker checks for a later version.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;

namespace Dropresize {
	public class Dropresize : System.Windows.Forms.Form {
		
		/// <summary>
		/// Set by hideOptions and cleared by showOptions. file_Created queues work only while it is
		/// true, and the two exit paths read it to decide which one asks for confirmation.
		/// </summary>
		public static bool windowHidden = false;
		private const string INI_FILE_PATH = "dropresize.xml";
		private const string LANG_FILE_PATH = "lang.xml";
		private char[] SEPARATOR = new char[] {'*'};
		
		/// <summary>
		/// While items are removed and reinserted, this makes lstFolders_SelectedIndexChanged skip
		/// its save and load step, so shifting indexes do not copy control values into the wrong
		/// entry; the button-enabling step still runs.
		/// </summary>
		private bool isMovingItem = false;
		/// <summary>
		/// Written by the tray loop and file_Created, read by showOptions: the window can only be
		/// reopened while no resize items are in process.
		/// </summary>
		private bool configureAllowed = false;
		private bool hasNewUpdate = false;
		/// <summary>
		/// Entry whose values the controls currently show; its values are copied back from the
		/// controls before the next selection loads another entry.
		/// </summary>
		private ResizeSettings selectedOptions = null;
		
		/// <summary>
		/// Keyed by the watch path at creation. Removal and the subfolder checkbox look a watcher
		/// up by the list entry's ToString, so that text has to match the key.
		/// </summary>
		private Dictionary<string, FileSystemWatcher> watchers = new Dictionary<String, FileSystemWatcher>();
		
		/// <summary>
		/// Idle tray icon, also used as the form icon.
		/// </summary>
		private Icon icoSysTray_a = null;
		/// <summary>
		/// Busy tray icon, shown by the tray loop while items are in process.
		/// </summary>
		private Icon icoSysTray_b = null;
		private Assembly executingAssembly = Assembly.GetExecutingAssembly();
		
		/// <summary>
		/// Lets file_Created, which runs on a watcher thread, marshal addResizeJob onto the UI
		/// thread through Invoke.
		/// </summary>
		private delegate void addResizeJobHandler(string path, string watchPath);
		
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox grpOptions;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.Button butApply;
		private System.Windows.Forms.GroupBox grpWatchFolders;
		private System.Windows.Forms.Button butRemove;
		private System.Windows.Forms.Button butAdd;
		private System.Windows.Forms.ListBox lstFolders;
		private System.Windows.Forms.FolderBrowserDialog dlgFolderBrowser;
		private System.Windows.Forms.Button butBrowseBackup;
		private System.Windows.Forms.TextBox txtBackup;
		private System.Windows.Forms.CheckBox chkGreyscale;
		private System.Windows.Forms.NumericUpDown numWidth;
		private System.Windows.Forms.NotifyIcon stiSystemTrayIcon;
		private System.Windows.Forms.ContextMenuStrip ctxSystemTrayMenu;
		private System.Windows.Forms.Button butMoveDown;
		private System.Windows.Forms.Button butMoveUp;
		private System.Windows.Forms.CheckBox chkBackup;
		private System.Windows.Forms.TabControl tabOptions;
		private System.Windows.Forms.ComboBox cmbResizeMethod;
		private System.Windows.Forms.Label lblResizeMethod;
		private System.Windows.Forms.NumericUpDown numHeight;
		private System.Windows.Forms.CheckBox chkIncludeExif;
		private System.Windows.Forms.ToolStripMenuItem cmnConfigure;
		private System.Windows.Forms.ToolStripMenuItem cmnExit;
		private System.Windows.Forms.ComboBox cmbResizeType;
		private System.Windows.Forms.Label lblReminder;
		private System.Windows.Forms.CheckBox chkIncludeSubdirs;
		private System.Windows.Forms.ErrorProvider erpError;
		private System.ComponentModel.BackgroundWorker bgwSysTrayIconer;
		private System.Windows.Forms.CheckBox chkResize;
		private System.Windows.Forms.TabPage tabImages;
		private System.Windows.Forms.TextBox txtPreview;
		private System.Windows.Forms.Label lblPreview;
		private System.Windows.Forms.Label lblSuffix;
		private System.Windows.Forms.TextBox txtSuffix;
		private System.Windows.Forms.TextBox txtPrefix;
		private System.Windows.Forms.Label lblPrefix;
		private System.Windows.Forms.LinkLabel lnkDonate;
		private System.Windows.Forms.LinkLabel lnkAbout;
		private System.ComponentModel.BackgroundWorker bgwUpdater;
		private System.Windows.Forms.Button butOpenFolder;
		private System.Windows.Forms.TabPage tabJPEG;
		private System.Windows.Forms.NumericUpDown numQuality;
		private System.Windows.Forms.Label lblQuality;
		private System.Windows.Forms.TabPage tabFolder;
		private System.Windows.Forms.Button butBrowseExecutable;
		private System.Windows.Forms.TextBox txtRunExternalProgram;
		private System.Windows.Forms.CheckBox chkRunExternalProgram;
		private System.Windows.Forms.LinkLabel lnkVisitWebsite;
		private System.Windows.Forms.OpenFileDialog dlgRunExecutable;
		private System.Windows.Forms.Label lblExeParams;
		private System.Windows.Forms.TextBox txtExeParams;
		private System.Windows.Forms.Button butTestRun;
		private System.Windows.Forms.CheckBox chkAllowEnlarge;
		
		public Dropresize() {
			InitializeComponent();
			this.FormClosing += new FormClosingEventHandler(frmMain_FormClosing);
			this.Shown += new EventHandler(frmMain_Shown);
		}
		
		/// <summary>
		/// Shown fires after Load has filled the list. When at least one folder exists, the form
		/// goes straight to the tray; with an empty list it stays open so a folder can be added.
		/// </summary>
		private void frmMain_Shown(object sender, EventArgs e) {
			if (lstFolders.Items.Count > 0) {
				hideOptions();
			}
		}

		/// <summary>
		/// Order matters here. The language file is read before translateUI and the combo fillers
		/// because every text comes from LangUtil. Folders are loaded after the control defaults
		/// are set, and the first one is then selected so its options replace those defaults.
		/// </summary>
		private void frmMain_Load(object sender, EventArgs e) {
			//load the tray icons
			icoSysTray_a = new Icon(
					this.GetType(),
					"Embedded.systray_a.ico");
			icoSysTray_b = new Icon(
					this.GetType(),
					"Embedded.systray_b.ico");
			//set form icon and title
			this.Icon = icoSysTray_a;
			this.Text = Application.ProductName + " " + Application.ProductVersion + " Freeware";
			//load the language pack
			if (File.Exists(Dropresize.LANG_FILE_PATH)) {
				LangUtil.Instance.populateKeysFromFile(Dropresize.LANG_FILE_PATH);
			}
			translateUI();
			//set the combo boxes with respective options
			populateResizeTypes();
			populateResizeMethods();
			//set radio buttons to default
			chkIncludeExif.Checked = true;
			// Checking Resize raises chkResize_CheckedChanged, which enables width and height
			// according to the resize type selected just above.
			chkResize.Checked = true;
			//start the ball rolling with the threads
			bgwSysTrayIconer.RunWorkerAsync();
			//load the settings
			loadDirsFromFile(Dropresize.INI_FILE_PATH);
			if (lstFolders.Items.Count > 0) {
				// Selecting index 0 raises SelectedIndexChanged, which enables the options group
				// and fills the controls from the first entry.
				lstFolders.SelectedIndex = 0;
			}
			//check for newer versions
			bgwUpdater.RunWorkerAsync();
			//focus on OK button
			this.butOK.Focus();
		}
		
		private void lstFolders_SelectedIndexChanged(object sender, EventArgs e) {
			if (!isMovingItem) {
				//keep the options of the folder selected before
				if (selectedOptions != null) {
					// Copies the current control values into the previously shown entry before
					// loadDirOptions overwrites the controls. On the very first selection
					// selectedOptions is null, so nothing is saved.
					saveDirOptions(selectedOptions);
				}
				//enable options option
				//load dir options
				if (lstFolders.SelectedIndex < 0) {
					this.grpOptions.Enabled = false;
				} else {
					this.grpOptions.Enabled = true;
					loadDirOptions();
				}
				// Null when the selection was cleared, for example after the last folder is
				// removed.
				selectedOptions = (ResizeSettings) lstFolders.SelectedItem;
			}
			//toggle buttons depending on items in list
			if (lstFolders.Items.Count == 0) {
				this.grpOptions.Enabled = false;
				this.butMoveUp.Enabled = false;
				this.butMoveDown.Enabled = false;
				this.butRemove.Enabled = false;
				this.butOpenFolder.Enabled = false;
			} else {
				this.grpOptions.Enabled = true;
				this.butMoveUp.Enabled = true;
				this.butMoveDown.Enabled = true;
				this.butRemove.Enabled = true;
				this.butOpenFolder.Enabled = true;
			}
			//toggle buttons depending on selected item
			if (lstFolders.SelectedIndex <= 0) {
				this.butMoveUp.Enabled = false;
			} else {
				this.butMoveUp.Enabled = true;
			}
			// With a single item at index 0, both Move Up and Move Down end disabled. With an
			// empty list and index -1, Count - 1 is also -1, so Move Down is disabled.
			if (lstFolders.SelectedIndex == lstFolders.Items.Count - 1) {
				this.butMoveDown.Enabled = false;
			} else {
				this.butMoveDown.Enabled = true;
			}
		}
		
		private void lstFolders_DoubleClick(object sender, EventArgs e) {
			if (lstFolders.SelectedItem != null) {
				Process.Start("explorer.exe", lstFolders.SelectedItem.ToString());
			}
		}

		/// <summary>
		/// The chosen folder is rejected, in this order, if it is already watched, lies under a
		/// watched folder, or equals or lies under a backup folder that is in use. Otherwise a new
		/// entry is added, selected and watched.
		/// </summary>
		private void butAdd_Click(object sender, EventArgs e) {
			//select folder
			dlgFolderBrowser.Description = LangUtil.Instance.getString("folder.browser.description.watch");
			DialogResult dResult = dlgFolderBrowser.ShowDialog();
			if (dResult == DialogResult.OK) {
				string selectedPath = dlgFolderBrowser.SelectedPath;
				if (isSameAsWatchFolder(selectedPath)) {
					MessageBox.Show(
						this,
						LangUtil.Instance.getString("error.watchfolder.exists"),
						Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Question);
				} else if (isInsideWatchFolder(selectedPath)) {
					MessageBox.Show(
						this,
						LangUtil.Instance.getString("error.watchfolder.inside"),
						Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Question);
				} else if (isInsideOrSameAsBackupFolder(selectedPath)) {
					MessageBox.Show(
						this,
						LangUtil.Instance.getString("error.watchfolder.sameAndInside.backupfolder"),
						Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Question);
				} else {
					// The new entry takes its values from whatever the controls show at this
					// moment, so it starts as a copy of the currently displayed options.
					ResizeSettings options = new ResizeSettings();
					options.WatchPath = selectedPath;
					lstFolders.Items.Add(options);
					saveDirOptions(options);
					// Selecting the new entry raises SelectedIndexChanged, which saves the
					// previously shown entry and then loads the new one.
					lstFolders.SelectedIndex = lstFolders.Items.Count - 1;
					// The watcher is created only after the entry is in the list, because
					// createFileSystemWatcher reads IncludeSubdirs through getResizeSettings.
					createFileSystemWatcher(selectedPath);
					lstFolders.SelectedItem = selectedPath;
				}
			}
		}

		private void butRemove_Click(object sender, EventArgs e) {
			//remove item from list
			if (lstFolders.Items.Count > 0) {
				int listIndex = lstFolders.SelectedIndex;
				//remove watcher
				isMovingItem = true;
				// The watcher is disposed and dropped while the entry is still selected, since the
				// dictionary key comes from the selected item.
				watchers[lstFolders.SelectedItem.ToString()].Dispose();
				watchers.Remove(lstFolders.SelectedItem.ToString());
				//remove item
				lstFolders.Items.RemoveAt(lstFolders.SelectedIndex);
				isMovingItem = false;
				//adjust selected index
				if (listIndex == lstFolders.Items.Count) {
					listIndex--;
				}
				lstFolders.SelectedIndex = listIndex;
			}
		}

		private void butMoveUp_Click(object sender, EventArgs e) {
			//is it possible to move point?
			int srcIndex = lstFolders.SelectedIndex;
			// Example: moving index 2 up removes it and reinserts it at 1. Only the final
			// selection runs the handler's save and load, and it saves and reloads the same moved
			// entry.
			if (srcIndex > 0) {
				isMovingItem = true;
				ListBox.ObjectCollection items = lstFolders.Items;
				ResizeSettings options = (ResizeSettings) lstFolders.SelectedItem;
				items.RemoveAt(srcIndex);
				items.Insert(srcIndex - 1, options);
				isMovingItem = false;
				lstFolders.SelectedIndex = srcIndex - 1;
			}
		}

		private void butMoveDown_Click(object sender, EventArgs e) {
			//is it possible to move point?
			int srcIndex = lstFolders.SelectedIndex;
			// Mirror of butMoveUp_Click. An item at the last index stays where it is.
			if (srcIndex < (lstFolders.Items.Count - 1)) {
				isMovingItem = true;
				ListBox.ObjectCollection items = lstFolders.Items;
				ResizeSettings options = (ResizeSettings) lstFolders.SelectedItem;
				items.RemoveAt(srcIndex);
				items.Insert(srcIndex + 1, options);
				isMovingItem = false;
				lstFolders.SelectedIndex = srcIndex + 1;
			}
		}

		private void butOpenFolder_Click(object sender, EventArgs e) {
			Process.Start("explorer.exe", lstFolders.SelectedItem.ToString());
		}

		/// <summary>
		/// Changes the live watcher of the selected folder at once. The stored IncludeSubdirs value
		/// changes only when saveDirOptions runs. This also fires when loadDirOptions sets the
		/// checkbox.
		/// </summary>
		private void chkIncludeSubdirs_CheckedChanged(object sender, EventArgs e) {
			//save setting to file system watcher
			watchers[lstFolders.SelectedItem.ToString()].IncludeSubdirectories = chkIncludeSubdirs.Checked;
		}

		/// <summary>
		/// An empty or missing stored path opens the folder browser. If that is cancelled, the path
		/// stays empty and the checkbox is turned back off. Turning it off re-enters this handler
		/// with Checked false, which changes nothing further.
		/// </summary>
		private void chkBackup_CheckedChanged(object sender, EventArgs e) {
			string selectedPath = "";
			if (chkBackup.Checked && txtBackup.Text.Length == 0) {
				//call the folder browser
				selectedPath = askForBackupPath();
			} else if (chkBackup.Checked) {
				//load the stored path
				selectedPath = txtBackup.Text;
				if (!Directory.Exists(selectedPath)) {
					selectedPath = askForBackupPath();
				}
			}
			//enable options and inputs
			if (selectedPath.Length > 0) {
				txtBackup.Text = selectedPath;
				butBrowseBackup.Enabled = chkBackup.Checked = true;
			} else {
				butBrowseBackup.Enabled = chkBackup.Checked = false;
			}
		}

		private void butBrowseBackup_Click(object sender, EventArgs e) {
			string selectedPath = askForBackupPath();
			if (selectedPath.Length > 0) {
				txtBackup.Text = selectedPath;
			}
		}
		
		private void cmbResizeType_SelectedIndexChanged(object sender, EventArgs e) {
			// Index 0 and 1 use width only, 2 uses height only, 3 uses both. Any other index falls
			// to the last branch. populateResizeTypes supplies exactly four items.
			if (cmbResizeType.SelectedIndex == 0) {
				//resize to longer size
				numWidth.Enabled = true;
				numHeight.Enabled = false;
			} else if (cmbResizeType.SelectedIndex == 1) {
				//resize by width
				numWidth.Enabled = true;
				numHeight.Enabled = false;
			} else if (cmbResizeType.SelectedIndex == 2) {
				//resize by height
				numWidth.Enabled = false;
				numHeight.Enabled = true;
			} else if (cmbResizeType.SelectedIndex == 3) {
				//resize by width by height
				numWidth.Enabled = true;
				numHeight.Enabled = true;
			} else {
				//resize by ratio
				numWidth.Enabled = true;
				numHeight.Enabled = true;
			}
		}
		
		private void txtPrefix_KeyPress(object sender, KeyPressEventArgs e) {
			// Marking the key press as handled drops the character; the error icon stays until a
			// valid key is typed or the box loses focus.
			if (isInvalidChar(e.KeyChar)) {
				erpError.SetError(txtPrefix, LangUtil.Instance.getString("error.invalid.chars"));
				e.Handled = true;
			} else {
				erpError.Clear();
			}
		}

		private void txtSuffix_KeyPress(object sender, KeyPressEventArgs e) {
			if (isInvalidChar(e.KeyChar)) {
				erpError.SetError(txtSuffix, LangUtil.Instance.getString("error.invalid.chars"));
				e.Handled = true;
			} else {
				erpError.Clear();
			}
		}

		private void txtPrefix_TextChanged(object sender, EventArgs e) {
			updatePreviewText();
		}

		private void txtSuffix_TextChanged(object sender, EventArgs e) {
			updatePreviewText();
		}

		private void txtPrefix_Leave(object sender, EventArgs e) {
			erpError.Clear();
		}

		private void txtSuffix_Leave(object sender, EventArgs e) {
			erpError.Clear();
		}
		
		/// <summary>
		/// Runs for the life of the app on a worker thread. wasIdle starts true, so the icon and
		/// tip are only touched when the idle or busy state flips. Every tray update goes through
		/// Invoke because the tray icon belongs to the UI thread.
		/// </summary>
		private void bgwSysTrayIconer_DoWork(object sender, DoWorkEventArgs e) {
			try {
				//this can be done without radio buttons for a job counter, whee very fast!
				bool wasIdle = true;
				//all threads will display this as the basic idle icon
				string tipText = Application.ProductName + " " + Application.ProductVersion + "\n";
				this.Invoke(new MethodInvoker(delegate {
				stiSystemTrayIcon.Text = tipText + LangUtil.Instance.getString("tray.text.ready");
				}));
				while (true) {
					if (ResizeQueue.Instance.ItemsInProcess == 0) {
						//set the configure option to be available
						this.configureAllowed = true;
						//set the system tray to idle icon
						if (!wasIdle) {
							this.Invoke(new MethodInvoker(delegate {
							stiSystemTrayIcon.Icon = icoSysTray_a;
							stiSystemTrayIcon.Text = tipText + LangUtil.Instance.getString("tray.text.ready");
							}));
						}
						//pop out all tray items here...
						if (ResizeQueue.Instance.ToRun.Count > 0) {
							// Programs queued to run after resizing are started only once nothing
							// is in process, and the list is then emptied so each runs once.
							foreach (KeyValuePair<string, string> k in ResizeQueue.Instance.ToRun) {
								Process.Start(k.Key, k.Value);
							}
							ResizeQueue.Instance.ToRun.Clear();
						}
						wasIdle = true;
					} else {
						//set the configure option to be unavailable
						this.configureAllowed = false;
						//set the system tray to busy icon
						if (wasIdle) {
							this.Invoke(new MethodInvoker(delegate {
							stiSystemTrayIcon.Icon = icoSysTray_b;
							stiSystemTrayIcon.Text = tipText + LangUtil.Instance.getString("tray.text.busy");
							}));
						}
						wasIdle = false;
					}
					// Polling interval: state changes show up in the tray within about a quarter
					// second.
					Thread.Sleep(250);
				}
			} catch (NullReferenceException) {
				//by right, should not catch this exception as there is no
				//method that changes the queue in potential run time but configure
				//options. 
			}
		}
		
		private void bgwUpdater_DoWork(object sender, DoWorkEventArgs e) {
			checkAndDisplayUpdate();
		}
		
		/// <summary>
		/// Runs on the UI thread once checkAndDisplayUpdate has finished, so the link can be
		/// changed directly here.
		/// </summary>
		private void bgwUpdater_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			if (UpdateUtil.Instance.HasLaterVersion) {
				lnkVisitWebsite.Text = LangUtil.Instance.getString("lnkVisitWebsite_newUpdate") +
					UpdateUtil.Instance.LatestVersionString;
				lnkVisitWebsite.LinkColor = System.Drawing.Color.Green;
			}
		}
		
		private void chkResize_CheckedChanged(object sender, EventArgs e) {
			toggleResizeOption(chkResize.Checked);
		}
		
		/// <summary>
		/// Setting chkResize.Checked re-enters this method through CheckedChanged when the value
		/// changes, and it reaches the same result. A resize type outside 0 to 3 leaves the number
		/// boxes as they were.
		/// </summary>
		private void toggleResizeOption(bool isActive) {
			chkResize.Checked = isActive;
			if (isActive) {
				switch (cmbResizeType.SelectedIndex) {
					case 0: //resize to longer size
						numWidth.Enabled = true;
						numHeight.Enabled = false;
						cmbResizeType.Enabled = true;
						break;
					case 1: //resize by width
						numWidth.Enabled = true;
						numHeight.Enabled = false;
						cmbResizeType.Enabled = true;
						break;
					case 2: //resize by height
						numWidth.Enabled = false;
						numHeight.Enabled = true;
						cmbResizeType.Enabled = true;
						break;
					case 3: //resize by width by height
						numWidth.Enabled = true;
						numHeight.Enabled = true;
						cmbResizeType.Enabled = true;
						break;
				}
			} else {
				numWidth.Enabled = false;
				numHeight.Enabled = false;
				cmbResizeType.Enabled = false;
			}
		}
		
		private void lnkVisitWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			// Both branches open the website, because updateSoftware only calls visitWebsite.
			if (hasNewUpdate) {
				updateSoftware();
			} else {
				visitWebsite();
			}
		}
		
		private void lnkAbout_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			About dlg = new About();
			dlg.ShowDialog(this);
		}

		private void lnkDonate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			visitDonationPage();
		}
		
		/// <summary>
		/// The selected entry is saved first, because edits in the controls are copied into an
		/// entry only on selection change or here.
		/// </summary>
		private void butOK_Click(object sender, EventArgs e) {
			//save current options to list item
			if (lstFolders.Items.Count > 0) {
				saveDirOptions((ResizeSettings) lstFolders.SelectedItem);
			}
			//save and hide
			saveDirsToFile(INI_FILE_PATH);
			hideOptions();
		}
		
		private void butApply_Click(object sender, EventArgs e) {
			//save current options to list item
			if (lstFolders.Items.Count > 0) {
				saveDirOptions((ResizeSettings) lstFolders.SelectedItem);
			}
			//save without hiding the panel
			saveDirsToFile(INI_FILE_PATH);
		}
		
		/// <summary>
		/// Throws away the in-memory list and watchers and rebuilds both from the file. The
		/// watchers are cleared first because loadDirsFromFile adds watchers under the same keys,
		/// and Dictionary.Add throws on a duplicate key.
		/// </summary>
		private void butCancel_Click(object sender, EventArgs e) {
			//load existing list from memory
			lstFolders.Items.Clear();
			foreach (FileSystemWatcher watcher in watchers.Values) {
				watcher.Dispose();
			}
			watchers.Clear();
			loadDirsFromFile(INI_FILE_PATH);
			//hide panel
			hideOptions();
		}
		
		private void stiSystemTrayIcon_MouseDoubleClick(object sender, MouseEventArgs e) {
			showOptions();
		}
		
		private void cmnOptions_Click(object sender, EventArgs e) {
			showOptions();
		}
		
		private void cmnExit_Click(object sender, EventArgs e) {
			// When the window is hidden, this path asks and saves. When it is open,
			// Application.Exit raises FormClosing, which does the asking there, so the user is
			// asked once either way.
			if (windowHidden) {
				DialogResult result = MessageBox.Show(
					this,
					LangUtil.Instance.getString("confirmExit"),
					Application.ProductName,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (result.Equals(DialogResult.Yes)) {
					saveDirsToFile(INI_FILE_PATH);
					Application.Exit();
				}
			} else {
				Application.Exit();
			}
		}
		
		private void frmMain_FormClosing(object sender, FormClosingEventArgs e) {
			// Closing while visible asks, saves on Yes and cancels on No. While hidden nothing is
			// asked here, because cmnExit_Click already asked.
			if (!windowHidden) {
				DialogResult result = MessageBox.Show(
					this,
					LangUtil.Instance.getString("confirmExit"),
					Application.ProductName,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (result.Equals(DialogResult.Yes)) {
					saveDirsToFile(INI_FILE_PATH);
				} else {
					e.Cancel = true;
				}
			}
		}
		
		private void file_Created(object sender, FileSystemEventArgs e) {
			// Runs on the watcher's thread. A valid image file becomes one job. A newly created
			// folder, when subfolders are watched, has every valid file beneath it queued.
			// isValidFile can block here for up to a minute per file while it waits for the file
			// to open.
			if (windowHidden && isValidFile(e.FullPath)) {
				//if this is a file, process file
				string fullpath = e.FullPath;
				bool isQueued = false;
				// Blocks reopening the window right away, before the tray loop sees items in the
				// queue.
				configureAllowed = false;
				// Invoke is retried every 250 ms until it succeeds, so a job is not lost when the
				// UI thread cannot take it yet. The watcher's Path lets getResizeSettings find the
				// matching entry.
				while (!isQueued) {
					try {
						this.Invoke(
							new addResizeJobHandler(addResizeJob),
							new object[] { fullpath, (sender as FileSystemWatcher).Path });
						isQueued = true;
					} catch (Exception) {
						Thread.Sleep(250);
						isQueued = false;
					}
				}
			} else if (windowHidden && Directory.Exists(e.FullPath) &&
				((sender as FileSystemWatcher).IncludeSubdirectories)) {
				//if this is a folder and we want to include subdirectories...
				DirectoryInfo di = new DirectoryInfo(e.FullPath);
				FileInfo[] fis = di.GetFiles("*", SearchOption.AllDirectories);
				configureAllowed = false;
				foreach (FileInfo fi in fis) {
					if (isValidFile(fi.FullName)) {
						bool isQueued = false;
						while (!isQueued) {
							try {
								this.Invoke(
									new addResizeJobHandler(addResizeJob),
									new object[] { fi.FullName, (sender as FileSystemWatcher).Path });
								isQueued = true;
							} catch (Exception) {
								Thread.Sleep(250);
								isQueued = false;
							}
						}
					}
				}
			}
		}
		
		private void addResizeJob(string path, string watchPath) {
			ResizeTicket job = new ResizeTicket();
			job.FilePath = path;
			job.ResizeSettings = getResizeSettings(watchPath);
			ResizeQueue.Instance.addResizeJob(job);
		}
		
		/// <summary>
		/// Linear search by exact, case-sensitive path. If no entry matches, the first entry's
		/// settings are returned.
		/// </summary>
		private ResizeSettings getResizeSettings(string watchPath) {
			foreach (ResizeSettings o in lstFolders.Items) {
				if (o.WatchPath.Equals(watchPath)) {
					return o;
				}
			}
			return lstFolders.Items[0] as ResizeSettings;
		}
		
		private void createFileSystemWatcher(string watchPath) {
			//create system watcher
			FileSystemWatcher watcher = new FileSystemWatcher(watchPath);
			watcher.EnableRaisingEvents = true;
			// Reads the entry for this path, so the entry must already be in lstFolders.
			watcher.IncludeSubdirectories = getResizeSettings(watchPath).IncludeSubdirs; //this would work, linux not tested
			watcher.Created += new FileSystemEventHandler(file_Created);
			watchers.Add(watchPath, watcher);
		}
		
		/// <summary>
		/// Each control's Name is used as its language key. The preview sample is built from two
		/// separate keys joined with a dot.
		/// </summary>
		private void translateUI() {
			//this must be die, but i am lazy...
			this.grpWatchFolders.Text = LangUtil.Instance.getString(grpWatchFolders.Name);
			this.butAdd.Text = LangUtil.Instance.getString(butAdd.Name);
			this.butRemove.Text = LangUtil.Instance.getString(butRemove.Name);
			this.butMoveUp.Text = LangUtil.Instance.getString(butMoveUp.Name);
			this.butMoveDown.Text = LangUtil.Instance.getString(butMoveDown.Name);
			this.butOpenFolder.Text = LangUtil.Instance.getString(butOpenFolder.Name);
			this.grpOptions.Text = LangUtil.Instance.getString(grpOptions.Name);
			this.tabImages.Text = LangUtil.Instance.getString(tabImages.Name);
			this.chkResize.Text = LangUtil.Instance.getString(chkResize.Name);
			this.chkAllowEnlarge.Text = LangUtil.Instance.getString(chkAllowEnlarge.Name);
			this.lblResizeMethod.Text = LangUtil.Instance.getString(lblResizeMethod.Name);
			this.lblPrefix.Text = LangUtil.Instance.getString(lblPrefix.Name);
			this.lblSuffix.Text = LangUtil.Instance.getString(lblSuffix.Name);
			this.lblPreview.Text = LangUtil.Instance.getString(lblPreview.Name);
			this.txtPreview.Text = LangUtil.Instance.getString("preview.filename") + "." + LangUtil.Instance.getString("preview.fileext");
			this.chkGreyscale.Text = LangUtil.Instance.getString(chkGreyscale.Name);
			this.tabFolder.Text = LangUtil.Instance.getString(tabFolder.Name);
			this.chkIncludeSubdirs.Text = LangUtil.Instance.getString(chkIncludeSubdirs.Name);
			this.chkBackup.Text = LangUtil.Instance.getString(chkBackup.Name);
			this.butBrowseBackup.Text = LangUtil.Instance.getString(butBrowseBackup.Name);
			this.chkRunExternalProgram.Text = LangUtil.Instance.getString(chkRunExternalProgram.Name);
			this.butBrowseExecutable.Text = LangUtil.Instance.getString(butBrowseExecutable.Name);
			this.lblExeParams.Text = LangUtil.Instance.getString(lblExeParams.Name);
			this.butTestRun.Text = LangUtil.Instance.getString(butTestRun.Name);
			this.tabJPEG.Text = LangUtil.Instance.getString(tabJPEG.Name);
			this.lblQuality.Text = LangUtil.Instance.getString(lblQuality.Name);
			this.chkIncludeExif.Text = LangUtil.Instance.getString(chkIncludeExif.Name);
			this.lblReminder.Text = LangUtil.Instance.getString(lblReminder.Name);
			this.lnkVisitWebsite.Text = LangUtil.Instance.getString(lnkVisitWebsite.Name);
			this.lnkAbout.Text = LangUtil.Instance.getString(lnkAbout.Name);
			this.lnkDonate.Text = LangUtil.Instance.getString(lnkDonate.Name);
			this.butOK.Text = LangUtil.Instance.getString(butOK.Name);
			this.butCancel.Text = LangUtil.Instance.getString(butCancel.Name);
			this.butApply.Text = LangUtil.Instance.getString(butApply.Name);
			this.cmnConfigure.Text = LangUtil.Instance.getString(cmnConfigure.Name);
			this.cmnExit.Text = LangUtil.Instance.getString(cmnExit.Name);
		}
		
		private void hideOptions() {
			windowHidden = true;
			this.Hide();
		}
		
		private void showOptions() {
			// Does nothing while resizing is in progress, because the tray loop clears
			// configureAllowed then.
			if (configureAllowed) {
				windowHidden = false;
				if (lstFolders.Items.Count > 0) {
					lstFolders.SelectedIndex = 0;
				}
				this.Show();
				this.butOK.Focus();
			}
		}

		private void populateResizeTypes() {
			// The list order defines the stored ResizeType index: 0 longer side, 1 width, 2
			// height, 3 custom.
			object[] resizeTypes = {	LangUtil.Instance.getString("resizeType.longEnd"),
										LangUtil.Instance.getString("resizeType.byWidth"),
										LangUtil.Instance.getString("resizeType.byHeight"),
										LangUtil.Instance.getString("resizeType.custom")};
			cmbResizeType.Items.AddRange(resizeTypes);
			cmbResizeType.SelectedIndex = 0;
		}
		
		private void populateResizeMethods() {
			// The list order defines the stored ResizeMethod index, from 0 to 2.
			object[] resizeMethods = {	LangUtil.Instance.getString("resizeMethod.HighQualityBicubic"),
										LangUtil.Instance.getString("resizeMethod.Bicubic"),
										LangUtil.Instance.getString("resizeMethod.NearestNeighbor")};
			cmbResizeMethod.Items.AddRange(resizeMethods);
			cmbResizeMethod.SelectedIndex = 0;
		}
		
		/// <summary>
		/// Expects a folders root whose folder elements carry every attribute written by
		/// saveDirsToFile. A missing attribute gives null, which the Parse calls reject with an
		/// exception.
		/// </summary>
		private void loadDirsFromFile(string path) {
			if (File.Exists(path)) {
				lstFolders.Items.Clear();
				XmlTextReader reader = new XmlTextReader(path);
				reader.MoveToContent();
				reader.Read(); //read "folders"
				reader.Read(); //read "folder"
				string tag = reader.Name;
				// Two Read calls per step rely on the indented layout saveDirsToFile writes: the
				// first lands on the whitespace node, the second on the next element. When that is
				// the closing folders tag, the name no longer matches and the loop ends.
				while (tag.Equals("folder")) {
					//check if folder exits (folders can be removed)
					if (!Directory.Exists(reader.GetAttribute("WatchPath"))) {
						reader.Read();
						reader.Read();
						tag = reader.Name;
						continue;
					}
					//start storing items to list
					ResizeSettings o = new ResizeSettings();
					o.WatchPath = reader.GetAttribute("WatchPath");
					o.Resize = Boolean.Parse(reader.GetAttribute("Resize"));
					o.AllowBlowUp = Boolean.Parse(reader.GetAttribute("AllowBlowUp"));
					o.SizeWidth = Int32.Parse(reader.GetAttribute("Width"));
					o.SizeHeight = Int32.Parse(reader.GetAttribute("Height"));
					o.ResizeType = Int32.Parse(reader.GetAttribute("ResizeType"));
					o.ResizeMethod = Int32.Parse(reader.GetAttribute("ResizeMethod"));
					o.Prefix = reader.GetAttribute("Prefix");
					o.Suffix = reader.GetAttribute("Suffix");
					o.Greyscale = Boolean.Parse(reader.GetAttribute("GreyScale"));
					o.IncludeSubdirs = Boolean.Parse(reader.GetAttribute("IncludeSubDirs"));
					o.UsingBackup = Boolean.Parse(reader.GetAttribute("UseBackup"));
					o.BackupPath = reader.GetAttribute("BackupPath");
					o.RunExe = bool.Parse(reader.GetAttribute("RunExe"));
					o.ExePath = reader.GetAttribute("ExePath");
					o.ExeParams = reader.GetAttribute("ExeParams");
					o.JPEGQuality = Int32.Parse(reader.GetAttribute("Quality"));
					o.IncludeExif = Boolean.Parse(reader.GetAttribute("IncludeExif"));
					lstFolders.Items.Add(o);
					createFileSystemWatcher(o.WatchPath);
					//next iteration
					reader.Read();
					reader.Read();
					tag = reader.Name;
				}
				reader.Close();
			}
		}
		
		/// <summary>
		/// Attribute names must stay in step with loadDirsFromFile. Booleans are written as True or
		/// False, which Boolean.Parse reads back. Entries are written in list order, so Move Up and
		/// Move Down survive a restart.
		/// </summary>
		private void saveDirsToFile(string path) {
			using (XmlTextWriter writer = new XmlTextWriter(path, System.Text.Encoding.UTF8)) {
				writer.Formatting = Formatting.Indented;
				writer.WriteStartDocument();
				writer.WriteStartElement("folders");
				foreach (ResizeSettings o in lstFolders.Items) {
					writer.WriteStartElement("folder");
					writer.WriteAttributeString("WatchPath", o.WatchPath);
					writer.WriteAttributeString("Resize", o.Resize.ToString());
					writer.WriteAttributeString("AllowBlowUp", o.AllowBlowUp.ToString());
					writer.WriteAttributeString("Width", o.SizeWidth.ToString());
					writer.WriteAttributeString("Height", o.SizeHeight.ToString());
					writer.WriteAttributeString("ResizeType", o.ResizeType.ToString());
					writer.WriteAttributeString("ResizeMethod", o.ResizeMethod.ToString());
					writer.WriteAttributeString("Prefix", o.Prefix);
					writer.WriteAttributeString("Suffix", o.Suffix);
					writer.WriteAttributeString("GreyScale", o.Greyscale.ToString());
					writer.WriteAttributeString("IncludeSubDirs", o.IncludeSubdirs.ToString());
					writer.WriteAttributeString("UseBackup", o.UsingBackup.ToString());
					writer.WriteAttributeString("BackupPath", o.BackupPath);
					writer.WriteAttributeString("RunExe", o.RunExe.ToString());
					writer.WriteAttributeString("ExePath", o.ExePath);
					writer.WriteAttributeString("ExeParams", o.ExeParams);
					writer.WriteAttributeString("Quality", o.JPEGQuality.ToString());
					writer.WriteAttributeString("IncludeExif", o.IncludeExif.ToString());
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Close();
			}
		}

		private void loadDirOptions() {
			//get options
			ResizeSettings o = (ResizeSettings) lstFolders.SelectedItem;
			numWidth.Value = o.SizeWidth;
			numHeight.Value = o.SizeHeight;
			// The resize type is set before toggleResizeOption, so the toggle has the final say
			// over which size boxes are enabled.
			cmbResizeType.SelectedIndex = o.ResizeType;
			cmbResizeMethod.SelectedIndex = o.ResizeMethod;
			toggleResizeOption(o.Resize);
			chkAllowEnlarge.Checked = o.AllowBlowUp;
			txtPrefix.Text = o.Prefix;
			txtSuffix.Text = o.Suffix;
			chkGreyscale.Checked = o.Greyscale;
			chkIncludeSubdirs.Checked = o.IncludeSubdirs;
			//disable backup options if directory is not valid
			if (Directory.Exists(o.BackupPath)) {
				// The text is filled in before the checkbox is checked. chkBackup_CheckedChanged
				// then finds an existing path instead of opening the folder browser.
				txtBackup.Text = o.BackupPath;
				chkBackup.Checked = o.UsingBackup;
			} else {
				chkBackup.Checked = false;
				txtBackup.Text = String.Empty;
				butBrowseBackup.Enabled = false;
			}
			//disable external run exe option if executable is not valid
			if (File.Exists(o.ExePath)) {
				// Same ordering as the backup path, so chkRunExternalProgram_CheckedChanged
				// accepts the stored program without prompting.
				txtRunExternalProgram.Text = o.ExePath;
				chkRunExternalProgram.Checked = o.RunExe;
				butTestRun.Enabled = o.RunExe;
			} else {
				chkRunExternalProgram.Checked = false;
				txtRunExternalProgram.Text = String.Empty;
				butBrowseExecutable.Enabled = false;
				txtExeParams.ReadOnly = true;
			}
			txtExeParams.Text = o.ExeParams;
			numQuality.Value = o.JPEGQuality;
			chkIncludeExif.Checked = o.IncludeExif;
		}
		
		private void saveDirOptions(ResizeSettings options) {
			//get options
			options.Resize = chkResize.Checked;
			options.AllowBlowUp = chkAllowEnlarge.Checked;
			// The number boxes hold whole numbers (width and height between 1 and 99999), so the
			// conversion loses nothing.
			options.SizeWidth = Decimal.ToInt32(numWidth.Value);
			options.SizeHeight = Decimal.ToInt32(numHeight.Value);
			options.ResizeType = cmbResizeType.SelectedIndex;
			options.ResizeMethod = cmbResizeMethod.SelectedIndex;
			options.Prefix = txtPrefix.Text;
			options.Suffix = txtSuffix.Text;
			options.Greyscale = chkGreyscale.Checked;
			options.IncludeSubdirs = chkIncludeSubdirs.Checked;
			options.UsingBackup = chkBackup.Checked;
			options.BackupPath = txtBackup.Text;
			options.RunExe = chkRunExternalProgram.Checked;
			options.ExePath = txtRunExternalProgram.Text;
			options.ExeParams = txtExeParams.Text;
			options.JPEGQuality = Decimal.ToInt32(numQuality.Value);
			options.IncludeExif = chkIncludeExif.Checked;
		}
		
		/// <summary>
		/// Example: prefix "small_" and suffix "_v2" give small_ + the sample name + _v2 + . + the
		/// sample extension.
		/// </summary>
		private void updatePreviewText() {
			txtPreview.Text =
				txtPrefix.Text +
				LangUtil.Instance.getString("preview.filename") +
				txtSuffix.Text + 
				"." + LangUtil.Instance.getString("preview.fileext");
		}
		
		private bool isInvalidChar(char charToValidate) {
			// These are the printable characters Windows does not allow in file names, so a prefix
			// or suffix cannot break the output name.
			switch (charToValidate) {
				case '\"':
				case '*':
				case '/':
				case ':':
				case '<':
				case '>':
				case '?':
				case '\\':
				case '|':
					return true;
			}
			return false;
		}

		/// <summary>
		/// requirement counts two conditions: the extension is one of the six listed (compared in
		/// upper case), and the file can be opened. Example: "a.jpg" that opens on its third try
		/// scores 2 and passes; "a.txt" opens but scores 1 and fails.
		/// </summary>
		private bool isValidFile(string path) {
			int requirement = 0;
			string ext = Path.GetExtension(path).ToUpper();
			switch (ext) {
				case ".JPG":
				case ".JPEG":
				case ".PNG":
				case ".BMP":
				case ".TIF":
				case ".TIFF":
					requirement++;
					break;
			}
			//this is a bit costly....... but hey, we need this..
			//to check if file can be accessed
			//give up after a minute, as a read-only or held file never opens
			bool isLocked = true;
			int attempts = 120;
			// 120 attempts at 500 ms is the minute mentioned above. A path with no extension, such
			// as a new folder, skips the loop and returns false, so file_Created falls through to
			// its folder branch.
			while (isLocked && ext.Length > 0 && attempts > 0) {
				try {
					using (new FileStream(path, FileMode.Open)) {
					}
					isLocked = false;
					requirement++;
				} catch {
					Thread.Sleep(500);
					attempts--;
				}
			}
			return requirement == 2;
		}
		
		private bool isSameAsWatchFolder(string selectedPath) {
			//check if the item to be added is the duplicate of an existing item
			foreach (string watchPath in watchers.Keys) {
				// Exact, case-sensitive comparison against the watcher keys.
				if (selectedPath.Equals(watchPath)) {
					return true;
				}
			}
			return false;
		}
		
		private bool isInsideWatchFolder(string selectedPath) {
			//checks if the item is in a subfolder already in the watchers
			foreach (string watchPath in watchers.Keys) {
				// The segment count rules out sibling folders that only share a name prefix.
				// Example: watching C:\Photos, C:\Photos\Trips splits into 3 parts against 2 and
				// counts as inside, while C:\PhotosOld splits into 2 and does not.
				if (selectedPath.StartsWith(watchPath) &&
					(selectedPath.Split(Path.DirectorySeparatorChar).Length > watchPath.Split(Path.DirectorySeparatorChar).Length)) {
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Combines the two checks above. askForBackupPath uses it to keep a backup folder out of
		/// every watched tree.
		/// </summary>
		private bool isInsideOrSameAsWatchFolder(string selectedPath) {
			//checks for items in watch folders
			foreach (string watchPath in watchers.Keys) {
				if (selectedPath.Equals(watchPath)) {
					return true;
				}
				if (selectedPath.StartsWith(watchPath) &&
					(selectedPath.Split(Path.DirectorySeparatorChar).Length > watchPath.Split(Path.DirectorySeparatorChar).Length)) {
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Only entries with backup turned on count. It uses the same prefix and segment rule as
		/// isInsideWatchFolder.
		/// </summary>
		private bool isInsideOrSameAsBackupFolder(string selectedPath) {
			//check if the item to be added is in
			foreach (ResizeSettings o in lstFolders.Items) {
				if (!o.UsingBackup) {
					continue;
				}
				string backupPath = o.BackupPath;
				if (selectedPath.Equals(backupPath)) {
					return true;
				}
				if (selectedPath.StartsWith(backupPath) &&
					(selectedPath.Split(Path.DirectorySeparatorChar).Length > backupPath.Split(Path.DirectorySeparatorChar).Length)) {
					return true;
				}
			}
			return false;
		}
		
		private string askForBackupPath() {
			//shows folder browser and returns string of path
			bool hasError = true;
			string selectedPath = "";
			// Keeps showing the browser until the user picks a folder outside every watched tree
			// or cancels. Cancel returns an empty string. The description reads the selected
			// entry, so a folder must be selected.
			while (hasError) {
				dlgFolderBrowser.Description = LangUtil.Instance.getString("folder.browser.description.backup") +
					":\n" + lstFolders.SelectedItem.ToString();
				DialogResult result = dlgFolderBrowser.ShowDialog();
				if (result.Equals(DialogResult.OK)) {
					//check if selected dir is in watch or same as watch dir
					if (isInsideOrSameAsWatchFolder(dlgFolderBrowser.SelectedPath)) {
						//show error
						MessageBox.Show(
							LangUtil.Instance.getString("error.backuppath.invalid"),
							Application.ProductName + Application.ProductVersion,
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
						hasError = true;
					} else {
						selectedPath = dlgFolderBrowser.SelectedPath;
						hasError = false;
					}
				} else {
					hasError = false;
				}
			}
			return selectedPath;
		}
		
		/// <summary>
		/// Returns an empty string when the dialog is cancelled, which callers treat as "no
		/// change".
		/// </summary>
		private string askForExePath() {
			//shows folder browser and returns string of path
			string selectedPath = "";
			DialogResult result = dlgRunExecutable.ShowDialog();
			if (result.Equals(DialogResult.OK)) {
				selectedPath = dlgRunExecutable.FileName;
			}
			return selectedPath;
		}
		
		private Stream getResourceStream(string resourceName) {
			return Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
		}
		
		/// <summary>
		/// Builds the donation page address and opens it with the shell's default handler.
		/// </summary>
		private void visitDonationPage() {
			StringBuilder url = new StringBuilder();
			url.Append("https://www.paypal.com/cgi-bin/webscr");
			url.Append("?cmd=_donations");
			url.Append("&business=donations@resizer-home.example");
			url.Append("&item_name=Donation%20for%20Dropresize");
			url.Append("&item_number=dropresize");
			url.Append("&currency_code=USD");
			url.Append("&bn=PP%2dDonationsBF");
			Process.Start(url.ToString());
		}
		
		/// <summary>
		/// Runs on the updater worker. Each version part is compared on its own, and one message
		/// line is appended for every part that is higher. Example: current design 2 and feature 3,
		/// latest design 3 and feature 0, adds only the design line. Any message sets
		/// HasLaterVersion and shows a 20-second balloon through Invoke.
		/// </summary>
		private void checkAndDisplayUpdate() {
			//save current version
			UpdateUtil.Instance.saveCurrentVersionNumber(Application.ProductVersion);
			//call the getLatest version.
			UpdateUtil.Instance.getLatestVersionNumber();
			//notify if there is an update
			//check if there is an update
			string updateMsg = "";
			if (UpdateUtil.Instance.LatestMilestone > UpdateUtil.Instance.CurrentMilestone) {
				updateMsg += LangUtil.Instance.getString("update.new.milestone");
			}
			if (UpdateUtil.Instance.LatestDesign > UpdateUtil.Instance.CurrentDesign) {
				updateMsg += LangUtil.Instance.getString("update.new.design");
			}
			if (UpdateUtil.Instance.LatestFeature > UpdateUtil.Instance.CurrentFeature) {
				updateMsg += LangUtil.Instance.getString("update.new.feature");
			}
			if (UpdateUtil.Instance.LatestBugfix > UpdateUtil.Instance.CurrentBugfix) {
				updateMsg += LangUtil.Instance.getString("update.new.bugfix");
			}
			if (updateMsg.Length > 0) {
				UpdateUtil.Instance.HasLaterVersion = true;
				this.Invoke(new MethodInvoker(delegate {
				this.stiSystemTrayIcon.ShowBalloonTip(20000,
				                                      LangUtil.Instance.getString("update.new.header") +
				                                      UpdateUtil.Instance.LatestVersionString,
				                                      updateMsg +
				                                      LangUtil.Instance.getString("update.new.footer"),
				                                      ToolTipIcon.Info);
				}));
			}
		}
		
		private void updateSoftware() {
			visitWebsite();
		}
		
		private void stiSystemTrayIcon_BalloonTipClicked(object sender, EventArgs e) {
			visitWebsite();
		}
		
		private void visitWebsite() {
			StringBuilder url = new StringBuilder();
			url.Append("http://www.resizer-home.example/");
			Process.Start(url.ToString());
		}
		
		private void butBrowseExecutable_Click(object sender, EventArgs e) {
			string selectedPath = askForExePath();
			if (selectedPath.Length > 0) {
				txtRunExternalProgram.Text = selectedPath;
			}
		}

		/// <summary>
		/// Works like chkBackup_CheckedChanged. It also unlocks the parameters box and the Test Run
		/// button only when a program path is set.
		/// </summary>
		private void chkRunExternalProgram_CheckedChanged(object sender, EventArgs e) {
			string selectedPath = "";
			if (chkRunExternalProgram.Checked && txtRunExternalProgram.Text.Length == 0) {
				//call the folder browser
				selectedPath = askForExePath();
			} else if (chkRunExternalProgram.Checked) {
				//load the stored path
				selectedPath = txtRunExternalProgram.Text;
				if (!File.Exists(selectedPath)) {
					selectedPath = askForExePath();
				}
			}
			//enable options and inputs
			if (selectedPath.Length > 0) {
				txtRunExternalProgram.Text = selectedPath;
				butTestRun.Enabled = butBrowseExecutable.Enabled = chkRunExternalProgram.Checked = true;
				txtExeParams.ReadOnly = false;
			} else {
				butTestRun.Enabled = butBrowseExecutable.Enabled = chkRunExternalProgram.Checked = false;
				txtExeParams.ReadOnly = true;
			}
		}

		private void butTestRun_Click(object sender, EventArgs e) {
			// Starts the chosen program with the parameters exactly as typed.
			Process.Start(txtRunExternalProgram.Text, txtExeParams.Text);
		}
		
		protected override void Dispose(bool disposing) {
			// components holds the tray icon, its menu and the error provider, so they are
			// disposed together with the form.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code
		
		/// <summary>
		/// Creates and lays out every control and sets starting values: width 800, height 600,
		/// quality 75 with a minimum of 1, and subfolders checked. It also wires most event
		/// handlers, including Load, the tray events and both background workers.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dropresize));
			this.grpOptions = new System.Windows.Forms.GroupBox();
			this.tabOptions = new System.Windows.Forms.TabControl();
			this.tabImages = new System.Windows.Forms.TabPage();
			this.chkAllowEnlarge = new System.Windows.Forms.CheckBox();
			this.chkResize = new System.Windows.Forms.CheckBox();
			this.txtPreview = new System.Windows.Forms.TextBox();
			this.lblPreview = new System.Windows.Forms.Label();
			this.chkGreyscale = new System.Windows.Forms.CheckBox();
			this.cmbResizeType = new System.Windows.Forms.ComboBox();
			this.lblSuffix = new System.Windows.Forms.Label();
			this.txtSuffix = new System.Windows.Forms.TextBox();
			this.numHeight = new System.Windows.Forms.NumericUpDown();
			this.txtPrefix = new System.Windows.Forms.TextBox();
			this.lblPrefix = new System.Windows.Forms.Label();
			this.cmbResizeMethod = new System.Windows.Forms.ComboBox();
			this.lblResizeMethod = new System.Windows.Forms.Label();
			this.numWidth = new System.Windows.Forms.NumericUpDown();
			this.tabFolder = new System.Windows.Forms.TabPage();
			this.butTestRun = new System.Windows.Forms.Button();
			this.lblExeParams = new System.Windows.Forms.Label();
			this.txtExeParams = new System.Windows.Forms.TextBox();
			this.butBrowseExecutable = new System.Windows.Forms.Button();
			this.txtRunExternalProgram = new System.Windows.Forms.TextBox();
			this.chkRunExternalProgram = new System.Windows.Forms.CheckBox();
			this.chkIncludeSubdirs = new System.Windows.Forms.CheckBox();
			this.chkBackup = new System.Windows.Forms.CheckBox();
			this.butBrowseBackup = new System.Windows.Forms.Button();
			this.txtBackup = new System.Windows.Forms.TextBox();
			this.tabJPEG = new System.Windows.Forms.TabPage();
			this.chkIncludeExif = new System.Windows.Forms.CheckBox();
			this.numQuality = new System.Windows.Forms.NumericUpDown();
			this.lblQuality = new System.Windows.Forms.Label();
			this.butOK = new System.Windows.Forms.Button();
			this.butCancel = new System.Windows.Forms.Button();
			this.butApply = new System.Windows.Forms.Button();
			this.grpWatchFolders = new System.Windows.Forms.GroupBox();
			this.butOpenFolder = new System.Windows.Forms.Button();
			this.butMoveDown = new System.Windows.Forms.Button();
			this.butMoveUp = new System.Windows.Forms.Button();
			this.lstFolders = new System.Windows.Forms.ListBox();
			this.butRemove = new System.Windows.Forms.Button();
			this.butAdd = new System.Windows.Forms.Button();
			this.dlgFolderBrowser = new System.Windows.Forms.FolderBrowserDialog();
			this.stiSystemTrayIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.ctxSystemTrayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmnConfigure = new System.Windows.Forms.ToolStripMenuItem();
			this.cmnExit = new System.Windows.Forms.ToolStripMenuItem();
			this.lblReminder = new System.Windows.Forms.Label();
			this.erpError = new System.Windows.Forms.ErrorProvider(this.components);
			this.bgwSysTrayIconer = new System.ComponentModel.BackgroundWorker();
			this.lnkDonate = new System.Windows.Forms.LinkLabel();
			this.lnkAbout = new System.Windows.Forms.LinkLabel();
			this.bgwUpdater = new System.ComponentModel.BackgroundWorker();
			this.lnkVisitWebsite = new System.Windows.Forms.LinkLabel();
			this.dlgRunExecutable = new System.Windows.Forms.OpenFileDialog();
			this.grpOptions.SuspendLayout();
			this.tabOptions.SuspendLayout();
			this.tabImages.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
			this.tabFolder.SuspendLayout();
			this.tabJPEG.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numQuality)).BeginInit();
			this.grpWatchFolders.SuspendLayout();
			this.ctxSystemTrayMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.erpError)).BeginInit();
			this.SuspendLayout();
			// 
			// grpOptions
			// 
			this.grpOptions.Controls.Add(this.tabOptions);
			this.grpOptions.Enabled = false;
			this.grpOptions.Location = new System.Drawing.Point(12, 199);
			this.grpOptions.Name = "grpOptions";
			this.grpOptions.Size = new System.Drawing.Size(541, 241);
			this.grpOptions.TabIndex = 0;
			this.grpOptions.TabStop = false;
			this.grpOptions.Text = "Options";
			// 
			// tabOptions
			// 
			this.tabOptions.Controls.Add(this.tabImages);
			this.tabOptions.Controls.Add(this.tabFolder);
			this.tabOptions.Controls.Add(this.tabJPEG);
			this.tabOptions.Location = new System.Drawing.Point(6, 19);
			this.tabOptions.Name = "tabOptions";
			this.tabOptions.SelectedIndex = 0;
			this.tabOptions.Size = new System.Drawing.Size(529, 214);
			this.tabOptions.TabIndex = 20;
			// 
			// tabImages
			// 
			this.tabImages.Controls.Add(this.chkAllowEnlarge);
			this.tabImages.Controls.Add(this.chkResize);
			this.tabImages.Controls.Add(this.txtPreview);
			this.tabImages.Controls.Add(this.lblPreview);
			this.tabImages.Controls.Add(this.chkGreyscale);
			this.tabImages.Controls.Add(this.cmbResizeType);
			this.tabImages.Controls.Add(this.lblSuffix);
			this.tabImages.Controls.Add(this.txtSuffix);
			this.tabImages.Controls.Add(this.numHeight);
			this.tabImages.Controls.Add(this.txtPrefix);
			this.tabImages.Controls.Add(this.lblPrefix);
			this.tabImages.Controls.Add(this.cmbResizeMethod);
			this.tabImages.Controls.Add(this.lblResizeMethod);
			this.tabImages.Controls.Add(this.numWidth);
			this.tabImages.Location = new System.Drawing.Point(4, 22);
			this.tabImages.Name = "tabImages";
			this.tabImages.Padding = new System.Windows.Forms.Padding(3);
			this.tabImages.Size = new System.Drawing.Size(521, 188);
			this.tabImages.TabIndex = 2;
			this.tabImages.Text = "Images";
			this.tabImages.UseVisualStyleBackColor = true;
			// 
			// chkAllowEnlarge
			// 
			this.chkAllowEnlarge.AutoSize = true;
			this.chkAllowEnlarge.Location = new System.Drawing.Point(7, 34);
			this.chkAllowEnlarge.Name = "chkAllowEnlarge";
			this.chkAllowEnlarge.Size = new System.Drawing.Size(90, 17);
			this.chkAllowEnlarge.TabIndex = 32;
			this.chkAllowEnlarge.Text = "Allow Enlarge";
			this.chkAllowEnlarge.UseVisualStyleBackColor = true;
			// 
			// chkResize
			// 
			this.chkResize.AutoSize = true;
			this.chkResize.Location = new System.Drawing.Point(7, 11);
			this.chkResize.Name = "chkResize";
			this.chkResize.Size = new System.Drawing.Size(58, 17);
			this.chkResize.TabIndex = 31;
			this.chkResize.Text = "Resize";
			this.chkResize.UseVisualStyleBackColor = true;
			this.chkResize.CheckedChanged += new System.EventHandler(this.chkResize_CheckedChanged);
			// 
			// txtPreview
			// 
			this.txtPreview.Location = new System.Drawing.Point(155, 135);
			this.txtPreview.Name = "txtPreview";
			this.txtPreview.ReadOnly = true;
			this.txtPreview.Size = new System.Drawing.Size(343, 20);
			this.txtPreview.TabIndex = 30;
			this.txtPreview.Text = "Sample Image.jpg";
			// 
			// lblPreview
			// 
			this.lblPreview.AutoSize = true;
			this.lblPreview.Location = new System.Drawing.Point(4, 138);
			this.lblPreview.Name = "lblPreview";
			this.lblPreview.Size = new System.Drawing.Size(92, 13);
			this.lblPreview.TabIndex = 29;
			this.lblPreview.Text = "Filename preview:";
			// 
			// chkGreyscale
			// 
			this.chkGreyscale.AutoSize = true;
			this.chkGreyscale.Location = new System.Drawing.Point(7, 161);
			this.chkGreyscale.Name = "chkGreyscale";
			this.chkGreyscale.Size = new System.Drawing.Size(125, 17);
			this.chkGreyscale.TabIndex = 5;
			this.chkGreyscale.Text = "Convert to Greyscale";
			this.chkGreyscale.UseVisualStyleBackColor = true;
			// 
			// cmbResizeType
			// 
			this.cmbResizeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbResizeType.FormattingEnabled = true;
			this.cmbResizeType.Location = new System.Drawing.Point(267, 9);
			this.cmbResizeType.Name = "cmbResizeType";
			this.cmbResizeType.Size = new System.Drawing.Size(249, 21);
			this.cmbResizeType.TabIndex = 25;
			this.cmbResizeType.SelectedIndexChanged += new System.EventHandler(this.cmbResizeType_SelectedIndexChanged);
			// 
			// lblSuffix
			// 
			this.lblSuffix.AutoSize = true;
			this.lblSuffix.Location = new System.Drawing.Point(4, 112);
			this.lblSuffix.Name = "lblSuffix";
			this.lblSuffix.Size = new System.Drawing.Size(36, 13);
			this.lblSuffix.TabIndex = 28;
			this.lblSuffix.Text = "Suffix:";
			// 
			// txtSuffix
			// 
			this.txtSuffix.Location = new System.Drawing.Point(155, 109);
			this.txtSuffix.Name = "txtSuffix";
			this.txtSuffix.Size = new System.Drawing.Size(343, 20);
			this.txtSuffix.TabIndex = 27;
			this.txtSuffix.TextChanged += new System.EventHandler(this.txtSuffix_TextChanged);
			this.txtSuffix.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSuffix_KeyPress);
			this.txtSuffix.Leave += new System.EventHandler(this.txtSuffix_Leave);
			// 
			// numHeight
			// 
			this.numHeight.Location = new System.Drawing.Point(211, 10);
			this.numHeight.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
			this.numHeight.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numHeight.Name = "numHeight";
			this.numHeight.Size = new System.Drawing.Size(50, 20);
			this.numHeight.TabIndex = 22;
			this.numHeight.Value = new decimal(new int[] { 600, 0, 0, 0 });
			// 
			// txtPrefix
			// 
			this.txtPrefix.Location = new System.Drawing.Point(155, 83);
			this.txtPrefix.Name = "txtPrefix";
			this.txtPrefix.Size = new System.Drawing.Size(343, 20);
			this.txtPrefix.TabIndex = 26;
			this.txtPrefix.TextChanged += new System.EventHandler(this.txtPrefix_TextChanged);
			this.txtPrefix.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPrefix_KeyPress);
			this.txtPrefix.Leave += new System.EventHandler(this.txtPrefix_Leave);
			// 
			// lblPrefix
			// 
			this.lblPrefix.AutoSize = true;
			this.lblPrefix.Location = new System.Drawing.Point(4, 86);
			this.lblPrefix.Name = "lblPrefix";
			this.lblPrefix.Size = new System.Drawing.Size(36, 13);
			this.lblPrefix.TabIndex = 25;
			this.lblPrefix.Text = "Prefix:";
			// 
			// cmbResizeMethod
			// 
			this.cmbResizeMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbResizeMethod.FormattingEnabled = true;
			this.cmbResizeMethod.Location = new System.Drawing.Point(155, 56);
			this.cmbResizeMethod.Name = "cmbResizeMethod";
			this.cmbResizeMethod.Size = new System.Drawing.Size(361, 21);
			this.cmbResizeMethod.TabIndex = 19;
			// 
			// lblResizeMethod
			// 
			this.lblResizeMethod.AutoSize = true;
			this.lblResizeMethod.Location = new System.Drawing.Point(4, 59);
			this.lblResizeMethod.Name = "lblResizeMethod";
			this.lblResizeMethod.Size = new System.Drawing.Size(80, 13);
			this.lblResizeMethod.TabIndex = 18;
			this.lblResizeMethod.Text = "Resize method:";
			// 
			// numWidth
			// 
			this.numWidth.Location = new System.Drawing.Point(155, 10);
			this.numWidth.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
			this.numWidth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numWidth.Name = "numWidth";
			this.numWidth.Size = new System.Drawing.Size(50, 20);
			this.numWidth.TabIndex = 3;
			this.numWidth.Value = new decimal(new int[] { 800, 0, 0, 0 });
			// 
			// tabFolder
			// 
			this.tabFolder.Controls.Add(this.butTestRun);
			this.tabFolder.Controls.Add(this.lblExeParams);
			this.tabFolder.Controls.Add(this.txtExeParams);
			this.tabFolder.Controls.Add(this.butBrowseExecutable);
			this.tabFolder.Controls.Add(this.txtRunExternalProgram);
			this.tabFolder.Controls.Add(this.chkRunExternalProgram);
			this.tabFolder.Controls.Add(this.chkIncludeSubdirs);
			this.tabFolder.Controls.Add(this.chkBackup);
			this.tabFolder.Controls.Add(this.butBrowseBackup);
			this.tabFolder.Controls.Add(this.txtBackup);
			this.tabFolder.Location = new System.Drawing.Point(4, 22);
			this.tabFolder.Name = "tabFolder";
			this.tabFolder.Size = new System.Drawing.Size(521, 188);
			this.tabFolder.TabIndex = 4;
			this.tabFolder.Text = "Folder";
			this.tabFolder.UseVisualStyleBackColor = true;
			// 
			// butTestRun
			// 
			this.butTestRun.Location = new System.Drawing.Point(443, 87);
			this.butTestRun.Name = "butTestRun";
			this.butTestRun.Size = new System.Drawing.Size(75, 23);
			this.butTestRun.TabIndex = 36;
			this.butTestRun.Text = "Test Run";
			this.butTestRun.UseVisualStyleBackColor = true;
			this.butTestRun.Click += new System.EventHandler(this.butTestRun_Click);
			// 
			// lblExeParams
			// 
			this.lblExeParams.AutoSize = true;
			this.lblExeParams.Location = new System.Drawing.Point(23, 92);
			this.lblExeParams.Name = "lblExeParams";
			this.lblExeParams.Size = new System.Drawing.Size(63, 13);
			this.lblExeParams.TabIndex = 35;
			this.lblExeParams.Text = "Parameters:";
			// 
			// txtExeParams
			// 
			this.txtExeParams.Location = new System.Drawing.Point(155, 89);
			this.txtExeParams.Name = "txtExeParams";
			this.txtExeParams.ReadOnly = true;
			this.txtExeParams.Size = new System.Drawing.Size(282, 20);
			this.txtExeParams.TabIndex = 34;
			// 
			// butBrowseExecutable
			// 
			this.butBrowseExecutable.Enabled = false;
			this.butBrowseExecutable.Location = new System.Drawing.Point(443, 61);
			this.butBrowseExecutable.Name = "butBrowseExecutable";
			this.butBrowseExecutable.Size = new System.Drawing.Size(75, 23);
			this.butBrowseExecutable.TabIndex = 33;
			this.butBrowseExecutable.Text = "Browse...";
			this.butBrowseExecutable.UseVisualStyleBackColor = true;
			this.butBrowseExecutable.Click += new System.EventHandler(this.butBrowseExecutable_Click);
			// 
			// txtRunExternalProgram
			// 
			this.txtRunExternalProgram.Location = new System.Drawing.Point(155, 63);
			this.txtRunExternalProgram.Name = "txtRunExternalProgram";
			this.txtRunExternalProgram.ReadOnly = true;
			this.txtRunExternalProgram.Size = new System.Drawing.Size(282, 20);
			this.txtRunExternalProgram.TabIndex = 32;
			// 
			// chkRunExternalProgram
			// 
			this.chkRunExternalProgram.AutoSize = true;
			this.chkRunExternalProgram.Location = new System.Drawing.Point(7, 65);
			this.chkRunExternalProgram.Name = "chkRunExternalProgram";
			this.chkRunExternalProgram.Size = new System.Drawing.Size(149, 17);
			this.chkRunExternalProgram.TabIndex = 31;
			this.chkRunExternalProgram.Text = "Run program after resizing";
			this.chkRunExternalProgram.UseVisualStyleBackColor = true;
			this.chkRunExternalProgram.CheckedChanged += new System.EventHandler(this.chkRunExternalProgram_CheckedChanged);
			// 
			// chkIncludeSubdirs
			// 
			this.chkIncludeSubdirs.AutoSize = true;
			this.chkIncludeSubdirs.Checked = true;
			this.chkIncludeSubdirs.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkIncludeSubdirs.Location = new System.Drawing.Point(7, 11);
			this.chkIncludeSubdirs.Name = "chkIncludeSubdirs";
			this.chkIncludeSubdirs.Size = new System.Drawing.Size(112, 17);
			this.chkIncludeSubdirs.TabIndex = 30;
			this.chkIncludeSubdirs.Text = "Include subfolders";
			this.chkIncludeSubdirs.UseVisualStyleBackColor = true;
			this.chkIncludeSubdirs.CheckedChanged += new System.EventHandler(this.chkIncludeSubdirs_CheckedChanged);
			// 
			// chkBackup
			// 
			this.chkBackup.AutoSize = true;
			this.chkBackup.Location = new System.Drawing.Point(7, 39);
			this.chkBackup.Name = "chkBackup";
			this.chkBackup.Size = new System.Drawing.Size(113, 17);
			this.chkBackup.TabIndex = 11;
			this.chkBackup.Text = "Use backup folder";
			this.chkBackup.UseVisualStyleBackColor = true;
			this.chkBackup.CheckedChanged += new System.EventHandler(this.chkBackup_CheckedChanged);
			// 
			// butBrowseBackup
			// 
			this.butBrowseBackup.Enabled = false;
			this.butBrowseBackup.Location = new System.Drawing.Point(443, 35);
			this.butBrowseBackup.Name = "butBrowseBackup";
			this.butBrowseBackup.Size = new System.Drawing.Size(75, 23);
			this.butBrowseBackup.TabIndex = 2;
			this.butBrowseBackup.Text = "Browse...";
			this.butBrowseBackup.UseVisualStyleBackColor = true;
			this.butBrowseBackup.Click += new System.EventHandler(this.butBrowseBackup_Click);
			// 
			// txtBackup
			// 
			this.txtBackup.Location = new System.Drawing.Point(155, 37);
			this.txtBackup.Name = "txtBackup";
			this.txtBackup.ReadOnly = true;
			this.txtBackup.Size = new System.Drawing.Size(282, 20);
			this.txtBackup.TabIndex = 1;
			// 
			// tabJPEG
			// 
			this.tabJPEG.Controls.Add(this.chkIncludeExif);
			this.tabJPEG.Controls.Add(this.numQuality);
			this.tabJPEG.Controls.Add(this.lblQuality);
			this.tabJPEG.Location = new System.Drawing.Point(4, 22);
			this.tabJPEG.Name = "tabJPEG";
			this.tabJPEG.Size = new System.Drawing.Size(521, 188);
			this.tabJPEG.TabIndex = 3;
			this.tabJPEG.Text = "JPEG";
			this.tabJPEG.UseVisualStyleBackColor = true;
			// 
			// chkIncludeExif
			// 
			this.chkIncludeExif.AutoSize = true;
			this.chkIncludeExif.Location = new System.Drawing.Point(7, 39);
			this.chkIncludeExif.Name = "chkIncludeExif";
			this.chkIncludeExif.Size = new System.Drawing.Size(113, 17);
			this.chkIncludeExif.TabIndex = 24;
			this.chkIncludeExif.Text = "Include EXIF Data";
			this.chkIncludeExif.UseVisualStyleBackColor = true;
			// 
			// numQuality
			// 
			this.numQuality.Location = new System.Drawing.Point(155, 10);
			this.numQuality.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numQuality.Name = "numQuality";
			this.numQuality.Size = new System.Drawing.Size(47, 20);
			this.numQuality.TabIndex = 20;
			this.numQuality.Value = new decimal(new int[] { 75, 0, 0, 0 });
			// 
			// lblQuality
			// 
			this.lblQuality.AutoSize = true;
			this.lblQuality.Location = new System.Drawing.Point(4, 12);
			this.lblQuality.Name = "lblQuality";
			this.lblQuality.Size = new System.Drawing.Size(119, 13);
			this.lblQuality.TabIndex = 21;
			this.lblQuality.Text = "JPEG Image quality (%):";
			// 
			// butOK
			// 
			this.butOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butOK.Location = new System.Drawing.Point(311, 492);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(75, 23);
			this.butOK.TabIndex = 1;
			this.butOK.Text = "OK";
			this.butOK.UseVisualStyleBackColor = true;
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(392, 492);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(75, 23);
			this.butCancel.TabIndex = 2;
			this.butCancel.Text = "Cancel";
			this.butCancel.UseVisualStyleBackColor = true;
			this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
			// 
			// butApply
			// 
			this.butApply.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butApply.Location = new System.Drawing.Point(473, 492);
			this.butApply.Name = "butApply";
			this.butApply.Size = new System.Drawing.Size(75, 23);
			this.butApply.TabIndex = 3;
			this.butApply.Text = "Apply";
			this.butApply.UseVisualStyleBackColor = true;
			this.butApply.Click += new System.EventHandler(this.butApply_Click);
			// 
			// grpWatchFolders
			// 
			this.grpWatchFolders.Controls.Add(this.butOpenFolder);
			this.grpWatchFolders.Controls.Add(this.butMoveDown);
			this.grpWatchFolders.Controls.Add(this.butMoveUp);
			this.grpWatchFolders.Controls.Add(this.lstFolders);
			this.grpWatchFolders.Controls.Add(this.butRemove);
			this.grpWatchFolders.Controls.Add(this.butAdd);
			this.grpWatchFolders.Location = new System.Drawing.Point(12, 12);
			this.grpWatchFolders.Name = "grpWatchFolders";
			this.grpWatchFolders.Size = new System.Drawing.Size(541, 181);
			this.grpWatchFolders.TabIndex = 5;
			this.grpWatchFolders.TabStop = false;
			this.grpWatchFolders.Text = "Watch Folders";
			// 
			// butOpenFolder
			// 
			this.butOpenFolder.Enabled = false;
			this.butOpenFolder.Location = new System.Drawing.Point(461, 136);
			this.butOpenFolder.Name = "butOpenFolder";
			this.butOpenFolder.Size = new System.Drawing.Size(75, 23);
			this.butOpenFolder.TabIndex = 11;
			this.butOpenFolder.Text = "Open Folder";
			this.butOpenFolder.UseVisualStyleBackColor = true;
			this.butOpenFolder.Click += new System.EventHandler(this.butOpenFolder_Click);
			// 
			// butMoveDown
			// 
			this.butMoveDown.Enabled = false;
			this.butMoveDown.Location = new System.Drawing.Point(460, 106);
			this.butMoveDown.Name = "butMoveDown";
			this.butMoveDown.Size = new System.Drawing.Size(75, 23);
			this.butMoveDown.TabIndex = 10;
			this.butMoveDown.Text = "Move Down";
			this.butMoveDown.UseVisualStyleBackColor = true;
			this.butMoveDown.Click += new System.EventHandler(this.butMoveDown_Click);
			// 
			// butMoveUp
			// 
			this.butMoveUp.Enabled = false;
			this.butMoveUp.Location = new System.Drawing.Point(460, 77);
			this.butMoveUp.Name = "butMoveUp";
			this.butMoveUp.Size = new System.Drawing.Size(75, 23);
			this.butMoveUp.TabIndex = 9;
			this.butMoveUp.Text = "Move Up";
			this.butMoveUp.UseVisualStyleBackColor = true;
			this.butMoveUp.Click += new System.EventHandler(this.butMoveUp_Click);
			// 
			// lstFolders
			// 
			this.lstFolders.FormattingEnabled = true;
			this.lstFolders.HorizontalScrollbar = true;
			this.lstFolders.Location = new System.Drawing.Point(6, 19);
			this.lstFolders.Name = "lstFolders";
			this.lstFolders.Size = new System.Drawing.Size(448, 147);
			this.lstFolders.TabIndex = 8;
			this.lstFolders.SelectedIndexChanged += new System.EventHandler(this.lstFolders_SelectedIndexChanged);
			this.lstFolders.DoubleClick += new System.EventHandler(this.lstFolders_DoubleClick);
			// 
			// butRemove
			// 
			this.butRemove.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butRemove.Enabled = false;
			this.butRemove.Location = new System.Drawing.Point(460, 48);
			this.butRemove.Name = "butRemove";
			this.butRemove.Size = new System.Drawing.Size(75, 23);
			this.butRemove.TabIndex = 7;
			this.butRemove.Text = "Remove";
			this.butRemove.UseVisualStyleBackColor = true;
			this.butRemove.Click += new System.EventHandler(this.butRemove_Click);
			// 
			// butAdd
			// 
			this.butAdd.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butAdd.Location = new System.Drawing.Point(460, 19);
			this.butAdd.Name = "butAdd";
			this.butAdd.Size = new System.Drawing.Size(75, 23);
			this.butAdd.TabIndex = 6;
			this.butAdd.Text = "Add";
			this.butAdd.UseVisualStyleBackColor = true;
			this.butAdd.Click += new System.EventHandler(this.butAdd_Click);
			// 
			// stiSystemTrayIcon
			// 
			this.stiSystemTrayIcon.ContextMenuStrip = this.ctxSystemTrayMenu;
			this.stiSystemTrayIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("stiSystemTrayIcon.Icon")));
			this.stiSystemTrayIcon.Text = "Dropresize";
			this.stiSystemTrayIcon.Visible = true;
			this.stiSystemTrayIcon.BalloonTipClicked += new System.EventHandler(this.stiSystemTrayIcon_BalloonTipClicked);
			this.stiSystemTrayIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.stiSystemTrayIcon_MouseDoubleClick);
			// 
			// ctxSystemTrayMenu
			// 
			this.ctxSystemTrayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.cmnConfigure,
				this.cmnExit});
			this.ctxSystemTrayMenu.Name = "ctxSystemTrayMenu";
			this.ctxSystemTrayMenu.Size = new System.Drawing.Size(149, 48);
			// 
			// cmnConfigure
			// 
			this.cmnConfigure.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			this.cmnConfigure.Name = "cmnConfigure";
			this.cmnConfigure.Size = new System.Drawing.Size(148, 22);
			this.cmnConfigure.Text = "Configure...";
			this.cmnConfigure.Click += new System.EventHandler(this.cmnOptions_Click);
			// 
			// cmnExit
			// 
			this.cmnExit.Name = "cmnExit";
			this.cmnExit.Size = new System.Drawing.Size(148, 22);
			this.cmnExit.Text = "Exit";
			this.cmnExit.Click += new System.EventHandler(this.cmnExit_Click);
			// 
			// lblReminder
			// 
			this.lblReminder.BackColor = System.Drawing.Color.Transparent;
			this.lblReminder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblReminder.ForeColor = System.Drawing.Color.OrangeRed;
			this.lblReminder.Location = new System.Drawing.Point(7, 445);
			this.lblReminder.Name = "lblReminder";
			this.lblReminder.Size = new System.Drawing.Size(544, 23);
			this.lblReminder.TabIndex = 6;
			this.lblReminder.Text = "* Dropresize will not resize images when this window is open.";
			this.lblReminder.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// erpError
			// 
			this.erpError.ContainerControl = this;
			// 
			// bgwSysTrayIconer
			// 
			this.bgwSysTrayIconer.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwSysTrayIconer_DoWork);
			// 
			// lnkDonate
			// 
			this.lnkDonate.AutoSize = true;
			this.lnkDonate.Location = new System.Drawing.Point(10, 497);
			this.lnkDonate.Name = "lnkDonate";
			this.lnkDonate.Size = new System.Drawing.Size(157, 13);
			this.lnkDonate.TabIndex = 9;
			this.lnkDonate.TabStop = true;
			this.lnkDonate.Text = "Donate any amount thru PayPal";
			this.lnkDonate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDonate_LinkClicked);
			// 
			// lnkAbout
			// 
			this.lnkAbout.AutoSize = true;
			this.lnkAbout.Location = new System.Drawing.Point(10, 484);
			this.lnkAbout.Name = "lnkAbout";
			this.lnkAbout.Size = new System.Drawing.Size(107, 13);
			this.lnkAbout.TabIndex = 10;
			this.lnkAbout.TabStop = true;
			this.lnkAbout.Text = "About the Software...";
			this.lnkAbout.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkAbout_LinkClicked);
			// 
			// bgwUpdater
			// 
			this.bgwUpdater.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwUpdater_DoWork);
			this.bgwUpdater.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwUpdater_RunWorkerCompleted);
			// 
			// lnkVisitWebsite
			// 
			this.lnkVisitWebsite.AutoSize = true;
			this.lnkVisitWebsite.Location = new System.Drawing.Point(10, 471);
			this.lnkVisitWebsite.Name = "lnkVisitWebsite";
			this.lnkVisitWebsite.Size = new System.Drawing.Size(77, 13);
			this.lnkVisitWebsite.TabIndex = 11;
			this.lnkVisitWebsite.TabStop = true;
			this.lnkVisitWebsite.Text = "Visit Website...";
			this.lnkVisitWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkVisitWebsite_LinkClicked);
			// 
			// dlgRunExecutable
			// 
			this.dlgRunExecutable.DefaultExt = "exe";
			this.dlgRunExecutable.Filter = "Exe files|*.exe|All files|*.*";
			// 
			// Dropresize
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(566, 526);
			this.Controls.Add(this.grpWatchFolders);
			this.Controls.Add(this.grpOptions);
			this.Controls.Add(this.butApply);
			this.Controls.Add(this.butCancel);
			this.Controls.Add(this.lnkDonate);
			this.Controls.Add(this.lnkAbout);
			this.Controls.Add(this.butOK);
			this.Controls.Add(this.lblReminder);
			this.Controls.Add(this.lnkVisitWebsite);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Dropresize";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Dropresize Freeware";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.grpOptions.ResumeLayout(false);
			this.tabOptions.ResumeLayout(false);
			this.tabImages.ResumeLayout(false);
			this.tabImages.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
			this.tabFolder.ResumeLayout(false);
			this.tabFolder.PerformLayout();
			this.tabJPEG.ResumeLayout(false);
			this.tabJPEG.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numQuality)).EndInit();
			this.grpWatchFolders.ResumeLayout(false);
			this.ctxSystemTrayMenu.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.erpError)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		#endregion
		
	}
}
