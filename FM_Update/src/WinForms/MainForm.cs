/*
 * Main window of a firmware upgrade tool. The user picks a device type, a firmware file and link
 * settings, which are kept in Appconfig and saved on closing, then starts an upgrade. MainProgress
 * runs the upgrade on a worker thread and reports through ShowLog, SetPgValMax and PgValueChanged,
 * which marshal onto the UI thread. A pool thread polls PLC online state while _isMonitor is set;
 * starting an upgrade pauses it and the end of a MainProgress upgrade resumes it. EtherCAT slaves
 * are written through native calls instead. In service mode the hidden form serves remote PLC
 * upgrade requests and blocks on _semaphore until the worker finishes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FM_Update.Common;
using FM_Update.Data;
using FM_Update.EtherCATUpgrade;
using FM_Update.EtherCATUpgrade.Dll;
using FM_Update.Properties;
using FM_Update.UpdateProgress;
using FM_Update.UpdateProgress.PLCUpdate;
using FM_Update.UpdateProgress.ServoUpdate;
using TelleTo;

namespace FM_Update.WinForms
{
    /// <summary>
    /// Besides the interactive window, the form is the handler given to TelleTo.Init, so its public
    /// interface methods are what a remote caller invokes in service mode.
    /// </summary>
    public class MainForm : Form, TelleTo.IDownloadSever
    {
        /// <summary>
        /// Shown after the product text in the window title by InitTxt.
        /// </summary>
        private const string Version = "V0.1.43";
        private const string _deviceID = @"\Device\NPF_";

        /// <summary>
        /// Firmware file path: loaded from Appconfig.File, replaced by the file dialog and by the
        /// remote upgrade methods, and handed to DeviceAutoUpdate and PLCExpertConfigForm.
        /// </summary>
        private string _fmPath = string.Empty;
        /// <summary>
        /// Created in DataToUI with the three UI callbacks; it initialises the protocol, runs and
        /// stops the upgrade, and is disconnected on closing.
        /// </summary>
        private MainProgress _progress;
        /// <summary>
        /// Selected device type. It decides which Appconfig fields are read and written, the file
        /// filter, which menu items are visible and whether the online poll does anything.
        /// </summary>
        private E_ProgressType _progressType;
        /// <summary>
        /// Worker thread of the running upgrade, running either ExecuteBatchECT or
        /// StartUpdate(object); it is aborted on Stop and on closing.
        /// </summary>
        private Thread _thd;

		/// <summary>
		/// Null unless Appconfig.IsServiceCommand was set at construction, because readonly allows
		/// the one assignment in the constructor; MainForm_Load relies on the same flag before
		/// using it.
		/// </summary>
		private readonly TelleTo.TelleTo _dlTestServer = null;

        /// <summary>
        /// Written by the upgrade thread and read by StartUpdate() after the semaphore wait, so a
        /// remote caller learns whether the last upgrade succeeded.
        /// </summary>
        private bool _updateResult = false;

        private System.ComponentModel.IContainer components = null;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel commNumTsLab;
        private ToolStripProgressBar tsPgBar;
        private TableLayoutPanel tableLayoutPanel1;
        private RichTextBox logTxt;
        private ToolStripStatusLabel tsldownLoadMode;
        private ToolStripStatusLabel onofflineStateTsLab;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem openfileTsbtn;
        private ToolStripMenuItem commConfigTsbtn;
        private ToolStripMenuItem startUpdateTsBtn;
        private ToolStripMenuItem tsmutSelect;
        private ToolStripStatusLabel tslblProduct;
        private ToolStripMenuItem tsmuiCPUConfig;
        private OpenFileDialog openFileDialog1;
        private ToolStripMenuItem expertConfigTsBtn;

        #region PLC在线检查

        /// <summary>
        ///     PLC额外处理线程
        /// </summary>
        private PLCAdditionalProcess _checkPLCpg = new PLCAdditionalProcess();

        /// <summary>
        /// Loop condition of Connect. CheckPLCIsOnline sets it and FormClosing clears it, so the
        /// loop ends after the pass that is running at the time.
        /// </summary>
        private bool _checkPLCOnlineThreadFlag = false;
        /// <summary>
        /// When false, the poll loop keeps running but skips the check. PauseOnlineCheck clears it;
        /// the end of an upgrade, Stop and a double click on the status label set it again.
        /// </summary>
        private bool _isMonitor = false;
        /// <summary>
        /// Result of the last poll. It decides whether a soft reset is offered before a PLC upgrade
        /// and sets the Online/Offline text and colour.
        /// </summary>
        private bool _plcOnline = false;

        /// <summary>
        ///     指明PLC 设置IP
        /// </summary>
        private bool _isSetIP = false;

        /// <summary>
        ///     等待升级线程结束
        /// </summary>
        private Semaphore _semaphore = new Semaphore(0, 1);
        
        #endregion PLC在线检查

        /// <summary>
        /// Order matters: InitializeComponent must create the controls before DataToUI and
        /// SetDoubleBuff touch logTxt and the menu items.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            DataToUI();
            SetDoubleBuff();

            Utility.SetLineSpace(logTxt,210);
            // 服务下载
            if (Appconfig.IsServiceCommand)
            {
                // In service mode the window exists but is invisible and kept off the taskbar,
                // since it is driven through the interface rather than by a user.
                Opacity = 0;
                ShowInTaskbar = false;

				_dlTestServer = TelleTo.TelleTo.GetInstance();
				// Registers this form as the request handler; the registration is finished in
				// MainForm_Load by CompleteInit with the sender address.
				_dlTestServer.Init(this, Appconfig.ServiceIp, Appconfig.ServicePort);
			}
        }

        protected override void WndProc(ref Message m)
        {
            // 屏蔽 WM_ERASEBKGND 消息
            if (m.Msg == 0x0014) // the message no that want to stop
                return;
            // Every other message goes to the default handler; painting without background erasure
            // relies on the double buffering set in SetDoubleBuff.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Turns on double-buffered painting for the form and for logTxt, which is redrawn often
        /// while logs stream in.
        /// </summary>
        private void SetDoubleBuff()
        {
            //Set DoubleBuffered property for form
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();

            //Set DoubleBuffered property for richtxtbox
            var txtType = logTxt.GetType();
            // DoubleBuffered is a protected Control property, so it can only be reached from
            // outside through reflection with NonPublic and Instance binding flags.
            var pi = txtType.GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            pi.SetValue(logTxt, true, null);
        }

        /// <summary>
        ///     绑定数据至界面
        /// </summary>
        private void DataToUI()
        {
            // Each callback may be called from the worker thread, and each one checks
            // InvokeRequired and re-enters itself on the UI thread.
            _progress = new MainProgress(ShowLog, SetPgValMax, PgValueChanged);
            // Enum.Parse throws ArgumentException if the saved Tool string is not the name of an
            // E_ProgressType member.
            _progressType = (E_ProgressType) Enum.Parse(typeof (E_ProgressType), Appconfig.Tool);
            _fmPath = Appconfig.File;
            // One flag per configured servo CPU, all selected; for example a count of 3 gives
            // {true, true, true}. A count changed with the CPU dialog is applied the same way on
            // the next start.
            ServoFile.DownLoadCpu = Enumerable.Repeat(true, Appconfig.ServoCPUCount).ToArray();
            InitTxt();
            InitToolStrip();
            ShowStatusLabTxt();
            logTxt.ScrollBars = RichTextBoxScrollBars.None;
        }

        /// <summary>
        /// Rebuilds the device-type submenu. Each item's Tag holds its E_ProgressType, which
        /// MenuItem_Click reads back, and the item matching the current type starts checked.
        /// </summary>
        private void InitToolStrip()
        {
            tsmutSelect.DropDownItems.Clear();

            // 添加产品所支持的类型
            var t1 = Enum.GetNames(typeof (E_ProgressType));
            foreach (var t in t1)
            {
                var type = (E_ProgressType) Enum.Parse(typeof (E_ProgressType), t);
                // Only PLC and EtherCATSlave are offered, although other types can still be active
                // when Appconfig.Tool names them.
                if (type != E_ProgressType.PLC && type != E_ProgressType.EtherCATSlave) continue;

                var tsType = new ToolStripMenuItem
                {
                    Text = MultiLanguage.InfoString(type.ToString())
                };
                tsType.Click += MenuItem_Click;
                tsType.Tag = type;
                if (_progressType == type)
                {
                    tsType.Checked = true;
                }
                tsmutSelect.DropDownItems.Add(tsType);
            }
            // The CPU menu can only show when the saved tool is Servo, because the submenu has no
            // Servo item.
            tsmuiCPUConfig.Visible = _progressType == E_ProgressType.Servo;
            // The expert section selector applies only to PLC downloads in Expert mode;
            // MenuItem_Click repeats this rule after every type change.
            expertConfigTsBtn.Visible = _progressType == E_ProgressType.PLC && Appconfig.PLC_DownloadMode == (int)E_DownloadMode.Expert;// 专家模式时
        }

        /// <summary>
        /// Resets the log to the title text and the current file path. It runs at startup, after a
        /// file is chosen and before each upgrade.
        /// </summary>
        private void InitTxt()
        {
            logTxt.Text = "";
            Text = string.Format("{0}   {1}", UpdateNotify.InitInfo, Version);
            ShowLog(_fmPath);
        }

        /// <summary>
        /// Refreshes all four status labels from _progressType and Appconfig; call it after either
        /// one changes.
        /// </summary>
        private void ShowStatusLabTxt()
        {
            ShowProductType();

            ShowCommParas();

            ShowDownLoadMode();

            ShowCommTsLab();
        }

        private void ShowCommParas()
        {
            // For PLC and LD the port string may be "Eth", which GetCommParas turns into an IP
            // display instead of a baud rate.
            var commPort = GetCommPort(_progressType);
            var baudRate = GetBaudRate(_progressType);
            var stationNo = GetStationNo(_progressType);
            commNumTsLab.Text = GetCommParas(_progressType, commPort, baudRate, stationNo);
        }

        private void ShowProductType()
        {
            tslblProduct.Text = string.Format("{0}:{1}", UpdateNotify.Product, MultiLanguage.InfoString(_progressType.ToString()));
        }

        private void ShowDownLoadMode()
        {
            tsldownLoadMode.Text = GetDownloadMode(_progressType);
        }

        private void ClearCommTsLab()
        {
            onofflineStateTsLab.Text = "    ";
        }

        /// <summary>
        ///     设置在线状态
        /// </summary>
        private void ShowCommTsLab()
        {
            // The online text is only meaningful for a PLC while the poll is active; in every
            // other case the label is blanked.
            if (_progressType == E_ProgressType.PLC && _isMonitor)
            {
                onofflineStateTsLab.Text = _plcOnline ? UpdateNotify.Online : UpdateNotify.Offline;
                onofflineStateTsLab.ForeColor = _plcOnline ? Color.Green : Color.Red;
            }
            else
            {
                ClearCommTsLab();
            }
        }

        /// <summary>
        /// Starts the online poll. In service mode it finishes the server setup here, after the
        /// window exists, because StartUpdate marshals through Invoke, which needs the window
        /// handle.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            CheckPLCIsOnline();

            if (Appconfig.IsServiceCommand)
            {
                _dlTestServer.CompleteInit(Appconfig.senderIp,Appconfig.senderPort);
            }
        }

        /// <summary>
        /// Gives the submenu radio-button behaviour: it unchecks all items, checks the clicked one
        /// and takes the new type from its Tag. Appconfig.Tool is not written here;
        /// commConfigTsbtn_Click does that.
        /// </summary>
        private void MenuItem_Click(object sender, EventArgs e)
        {
            // 选中下载模式
            foreach (ToolStripMenuItem item in tsmutSelect.DropDownItems)
            {
                item.Checked = false;
            }

            var ts = (ToolStripMenuItem) sender;
            ts.Checked = true;
            _progressType = (E_ProgressType) ts.Tag;
            tsmuiCPUConfig.Visible = _progressType == E_ProgressType.Servo;
            expertConfigTsBtn.Visible = _progressType == E_ProgressType.PLC && Appconfig.PLC_DownloadMode == (int)E_DownloadMode.Expert;// 专家模式时
            ShowStatusLabTxt();
        }

        /// <summary>
        /// Offers the file types of the current device type. Cancelling leaves everything
        /// unchanged; otherwise the path goes into Appconfig.File, which is saved on closing.
        /// </summary>
        private void openfileTsbtn_Click(object sender, EventArgs e)
        {
            openFileDialog1.Filter = GetFileFilter();
            if (openFileDialog1.ShowDialog() != DialogResult.OK) return;

            _fmPath = openFileDialog1.FileName;
            Appconfig.File = _fmPath;

            InitTxt();
            ShowStatusLabTxt();
        }

        /// <summary>
        ///     通讯配置按钮
        /// </summary>
        private void commConfigTsbtn_Click(object sender, EventArgs e)
        {
            // EtherCAT settings are edited in their own dialog, and Tool is set to EtherCATSlave
            // whatever the dialog result.
            if (_progressType == E_ProgressType.EtherCATSlave)
            {
                var formCfg = new EtherCATCommConfig();
                formCfg.Location = new Point(Location.X + 30, Location.Y + 30);
                formCfg.ShowDialog();
                Appconfig.Tool = E_ProgressType.EtherCATSlave.ToString();
                ShowStatusLabTxt();
            }
            else
            {
                int baudRate = GetBaudRate(_progressType);
                int stationNo = GetStationNo(_progressType);
                string commPort = GetCommPort(_progressType);
                // The shared dialog is filled with the current values, and nothing is written back
                // unless it returns OK.
                var comFrom = new ConfigParaFrom(_progressType, commPort, baudRate, Appconfig.RemoteIP, stationNo);
                if (comFrom.ShowDialog() == DialogResult.OK)
                {
                    // For StandAlone nothing is stored and the status labels are not refreshed.
                    if (_progressType == E_ProgressType.StandAlone)
                    {
                        return;
                    }

                    if (_progressType == E_ProgressType.Servo)
                    {
                        Appconfig.ServoCOMPort = comFrom.CommPortName;
                        Appconfig.ServoBaudrate = comFrom.BaudRate;
                        Appconfig.Tool = E_ProgressType.Servo.ToString();
                    }
                    else if (_progressType == E_ProgressType.PLC)
                    {
                        Appconfig.Tool = E_ProgressType.PLC.ToString();
                        Appconfig.PLCCOMPort = comFrom.CommPortName;
                        Appconfig.PLCBaudrate = comFrom.BaudRate;

                        // A single address from the dialog serves as both the address the online
                        // poll talks to (RemoteIP) and the boot address used for the upgrade
                        // (PLCBootIP).
                        Appconfig.RemoteIP = comFrom.IpAddr;
                        Appconfig.PLCBootIP = comFrom.IpAddr;
                        Appconfig.LocalIP = comFrom.LocalIP;
                        // NetWorkSetting receives the chosen local address; RecoverNetWorkConfig
                        // is called on closing.
                        NetWorkSetting.GetSrcNetWorkConfig(comFrom.LocalIP);
                    }
                    else if (_progressType == E_ProgressType.LD)
                    {
                        Appconfig.Tool = E_ProgressType.LD.ToString();
                        Appconfig.LDCOMPort = comFrom.CommPortName;
                        // LD stores no baud rate, and GetBaudRate has no LD case, so a serial LD
                        // link displays -1.
                        Appconfig.LDIP = comFrom.IpAddr;
                    }
                    else if (_progressType == E_ProgressType.StepDriver)
                    {
                        Appconfig.Tool = E_ProgressType.StepDriver.ToString();
                        Appconfig.SDCOMPort = comFrom.CommPortName;
                        Appconfig.SDBaudrate = comFrom.BaudRate;
                    }
                    else if (_progressType == E_ProgressType.VFDEtherCAT)
                    {
                        Appconfig.Tool = E_ProgressType.VFDEtherCAT.ToString();
                        Appconfig.FCCOMPort = comFrom.CommPortName;
                        Appconfig.FCBaudrate = comFrom.BaudRate;
                    }
                    else if (_progressType == E_ProgressType.VFDCANopen)
                    {
                        Appconfig.Tool = E_ProgressType.VFDCANopen.ToString();
                        Appconfig.VfdCanOpenComPort = comFrom.CommPortName;
                        Appconfig.VfdCanOpenBaudrate = comFrom.BaudRate;
                    }
                    else if (_progressType == E_ProgressType.ServoMotor)
                    {
                        Appconfig.Tool = E_ProgressType.ServoMotor.ToString();
                        Appconfig.ServoMotorComPort = comFrom.CommPortName;
                        Appconfig.ServoMotorBaudRate = comFrom.BaudRate;
                    }
                    else if (_progressType == E_ProgressType.ServoPanel)
                    {
                        Appconfig.Tool = E_ProgressType.ServoPanel.ToString();
                        Appconfig.ServoPanelComPort = comFrom.CommPortName;
                        Appconfig.ServoPanelBaudRate = comFrom.BaudRate;
                    }
                    else if (_progressType == E_ProgressType.VFD)
                    {
                        Appconfig.Tool = E_ProgressType.VFD.ToString();
                        Appconfig.VFDComPort = comFrom.CommPortName;
                        Appconfig.VFDBaudRate = comFrom.BaudRate;
                    }
                    else if (_progressType == E_ProgressType.AllInOneServo)
                    {
                        Appconfig.Tool = E_ProgressType.AllInOneServo.ToString();
                        Appconfig.AllInOneServoComPort = comFrom.CommPortName;
                        Appconfig.AllInOneServoBaudRate = comFrom.BaudRate;
                        // Only this type stores a station number, which GetCommParas shows in the
                        // CommComParasV2 format.
                        Appconfig.AllInOneServoStationNo = comFrom.StationNo;
                    }

                    ShowStatusLabTxt();
                }
            }
        }

        /// <summary>
        ///     执行EtherCAT从站批量下载
        /// </summary>
        private unsafe void ExecuteBatchECT()
        {
            // Runs on _thd. The native write runs on a pool thread while this thread polls its
            // percentage about every 50 ms and prints native messages. The finally block resets
            // the bar and restores the menus, including the start button that ChangeUIByStart
            // disabled for EtherCAT.
            try
            {
                // Reused on every poll; UiPrintInfo clears it before each native call.
                var buff = new byte[2048];
                var text = string.Empty;
                if (Appconfig.EtherCATSlaveStationId.Length > 0)
                {
                    // Opened only when there are stations: the write below closes it.
                    DllImportLib.SOEM_InitAdapterAndScanSalve(Appconfig.EtherCATSlaveAdapter);
                    ThreadPool.QueueUserWorkItem(delegate(object o)
                    {
                        // Pinning keeps the station array at a fixed address, so the pointer
                        // passed to native code stays valid for the whole batch write; it must not
                        // be used outside this block.
                        fixed (ushort* p = Appconfig.EtherCATSlaveStationId)
                        {
                            var p1 = new IntPtr(p);
                            
                            var ret = DllImportLib.ECT_FoeWriteBatchUp(Appconfig.File, 0, p1, (ushort) Appconfig.EtherCATSlaveStationId.Length);
                            // When the write returns 0, any final native message is fetched into a
                            // fresh buffer, so it does not share buff with the polling thread.
                            if (ret == 0)
                            {
                                var bufInfo = new byte[2048];
                                UiPrintInfo(bufInfo);
                            }
                            DllImportLib.ECT_Close();
                        }
                    });
                    var prg = 0;
                    SetPgValMax(100);                       
                    // The loop leaves only when the native progress reports 100 or more, or when
                    // an exception moves control to the catch block.
                    while (prg < 100)
                    {
                        prg = DllImportLib.ECT_FoeWriteProcess();
                        // ReSharper disable once RedundantArgumentDefaultValue
                        PgChanged(prg);
                        UiPrintInfo(buff);
                        Thread.Sleep(50);
                    }
                }
                else
                {
                    // With no station configured, the user is asked to configure the port; the
                    // finally block still hides the bar and re-enables the UI.
                    text = UpdateNotify.ConfigCommPortName;
                    ShowLog(text);
                    return;
                }
            }
            catch (Exception ex)
            {
                // The exception text is logged and the finally block still runs.
                var errorMes = ex.Message;
                ShowLog(errorMes);
                return;
            }
            finally
            {
                // ReSharper disable once RedundantArgumentDefaultValue
                PgChanged(0);
                ChangeUIByStop();
            }
        }

        /// <summary>
        ///     打印UI信息(EtherCAT)
        /// </summary>
        /// <param name="buff"></param>
        private unsafe void UiPrintInfo(byte[] buff)
        {
            // Zeroing first means a shorter message does not pick up the tail of the previous one.
            // For example, if native code writes "OK", the other 2046 bytes stay 0, decode to NULs
            // and are trimmed, leaving "OK"; an all-zero buffer trims to "" and nothing is logged.
            Array.Clear(buff, 0, buff.Length);
            fixed (byte* pUi = buff)
            {
                // The native library's messages are decoded as GB2312 text.
                var encoding = Encoding.GetEncoding("gb2312");
                var p1 = new IntPtr(pUi);
                DllImportLib.ECT_GetPrintInfo(p1);
                var txt = encoding.GetString(buff);
                var s = txt.TrimEnd('\0');
                if (!string.IsNullOrEmpty(s))
                {
                    ShowLog(s);
                }
            }
        }

        /// <summary>
        ///     开始升级相应服务
        /// </summary>
        private bool StartUpdateService()
        {
            // 开始升级
            if (startUpdateTsBtn.Text == UpdateNotify.StartUpdate)
            {
                // This branch is taken when the caption reads StartUpdate; ChangeUIByStart flips
                // it to Stop, so the next click stops instead. The method returns true only when a
                // StartUpdate(object) thread was started, and StartUpdate() uses that to decide
                // whether to wait for it.
                if (_progressType == E_ProgressType.PLC && _plcOnline)
                {
                    // In service mode the hidden window can't be answered: the caller's upgrade command is the consent.
                    var isGoSoftReset = Appconfig.IsServiceCommand ? DialogResult.OK : XdMessageBox.Show(string.Format("{0}\r\n{1}", UpdateNotify.PLCSoftReset, UpdateNotify.PLCSoftRestore), UpdateNotify.Notify,MessageBoxButtons.OKCancel,MessageBoxIcon.Question);
                    if (isGoSoftReset == DialogResult.OK)
                    {
                        // A failed soft reset aborts the start with an error box, before the poll
                        // is paused or any control changes.
                        if (!_checkPLCpg.SoftReset())
                        {
                            XdMessageBox.Show(MultiLanguage.ErrString(UpdateErr.SoftResetFail), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                // PauseOnlineCheck clears _isMonitor and replaces the poll's PLCAdditionalProcess,
                // so Connect does not check the PLC during the upgrade; monitoring is switched
                // back on when the upgrade ends or is stopped.
                PauseOnlineCheck();
                InitTxt();
                ChangeUIByStart();
                if (_progressType == E_ProgressType.EtherCATSlave)
                {
                    // The EtherCAT path returns false, so a service caller does not wait: only
                    // StartUpdate(object) releases the semaphore.
                    _thd = new Thread(ExecuteBatchECT);
                    _thd.Start();
                    return false;
                }
                var port = GetCommPort(_progressType);
                // A port string equal to "Eth" selects Ethernet; any other value is treated as a
                // serial port name.
                var commMode = port == E_CommMode.Eth.ToString() ? E_CommMode.Eth : E_CommMode.Com;
                if (commMode == E_CommMode.Com)
                {
                    // The boot baud rate is used here; for PLC this is PLCBootBaudRate, not the
                    // PLCBaudrate used by the online poll and the status label.
                    _progress.InitProtocol(GetCommPort(_progressType), GetBootBaudRate(_progressType), _progressType);                     
                }
                else
                {
                    _progress.InitProtocol(GetBootIP(_progressType), _progressType);               
                }

                if (_progressType != E_ProgressType.EtherCATSlave)
                {
                    _thd = new Thread(StartUpdate);
                    _thd.Start(commMode);
                    return true;
                }
            }
            else //停止升级
            {
                // Stop: the UI is restored first, then the protocol is stopped and the worker
                // aborted, and monitoring resumes.
                ChangeUIByStop();
                _progress.StopUpdate(_progressType);
                if (_thd != null)
                    _thd.Abort();
                _isMonitor = true;
            }

            return false;
        }

        private void startUpdateTsBtn_Click(object sender, EventArgs e)
        {
            // The return value only matters to StartUpdate(); a user click ignores it.
            StartUpdateService();
        }

        /// <summary>
        /// Service entry point, run on the caller's thread rather than the UI thread. It returns an
        /// empty string on success, otherwise the whole log text or an exception message.
        /// </summary>
        private string StartUpdate()
        {
            try
            {
                bool isNeedReadState = false;
                _updateResult = false;
                // Remote requests always upgrade a PLC, whatever type is selected in the menu.
                _progressType = E_ProgressType.PLC;
                Invoke(new Common.Action(() => logTxt.Clear()));
                Thread.Sleep(2000);

                string errlog = string.Empty;

                // 在界面线程启动升级
                Invoke(new Common.Action(() =>
                {
                    // StartUpdateService reads the button caption and changes controls, so it has
                    // to run on the UI thread.
                    isNeedReadState = StartUpdateService();
                }));

                if (isNeedReadState)
                {
                    // The semaphore starts with a count of 0, so this blocks until
                    // StartUpdate(object) releases it in its finally block. If no thread was
                    // started (a declined reset, a failed reset or the Stop branch), there is no
                    // wait and _updateResult stays false.
                    _semaphore.WaitOne();
                }

                // 升级成功时返回空
                if (_updateResult)
                {
                    return string.Empty;
                }

				// On failure the log text, read on the UI thread, becomes the error returned to
				// the caller.
				Invoke(new Common.Action(() =>
                {
                    errlog = logTxt.Text;
                }));

                return errlog;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }


        /// <summary>
        /// Shutdown order: restore the network settings, disconnect the protocol, abort any
        /// upgrade, end the poll loop on its next check, then persist Appconfig.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            NetWorkSetting.RecoverNetWorkConfig();
            _progress.DisConnect();
            if (_thd != null)
                _thd.Abort();

            _checkPLCOnlineThreadFlag = false;
            Appconfig.SaveConfigToFile();
        }

        /// <summary>
        /// Double clicking toggles monitoring. Resuming only needs the flag, because the poll loop
        /// keeps running while paused.
        /// </summary>
        private void onofflineStateTsLab_DoubleClick(object sender, EventArgs e)
        {
            if (_isMonitor)
            {
                PauseOnlineCheck();
            }
            else
            {
                _isMonitor = true;
            }
        }

        private void onofflineStateTsLab_MouseEnter(object sender, EventArgs e)
        {
            // The hand cursor marks the label as clickable only for PLC, the only type the poll
            // checks.
            if (_progressType == E_ProgressType.PLC)
            {
                Cursor = Cursors.Hand;
            }
        }

        private void onofflineStateTsLab_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Maps a network adapter Id to its display name; returns an empty string for a null id or
        /// when no adapter matches. Appconfig.EtherCATSlaveAdapter is the Id passed here.
        /// </summary>
        private string GetNetWorkCardInfo(string id)
        {
            if (id == null) return "";
            var adapters = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var adapter in adapters)
            {
                if (adapter.Id == id)
                {
                    return adapter.Name;
                }
            }
            return "";
        }

        #region UI 接口方法

        /// <summary>
        /// Pattern shared by the UI helpers below: if the control is disposed the calling thread is
        /// aborted, a call from another thread re-invokes itself on the UI thread, and any
        /// exception is swallowed. ThreadAbortException is rethrown automatically at the end of the
        /// catch block, so the empty catch cannot keep the abort from ending the thread.
        /// </summary>
        private void ShowOnlineState()
        {
            try
            {
                if (logTxt.IsDisposed)
                {
                    Thread.CurrentThread.Abort();
                    return;
                }
                if (logTxt.InvokeRequired)
                {
                    var ui = new ShowOnlineStateDelegate(ShowOnlineState);
                    Invoke(ui);
                }
                else
                {
                    if (logTxt == null || logTxt.IsDisposed) return;

                    ShowCommTsLab();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes each message to the UI log file and to logTxt; it can be called from any thread.
        /// </summary>
        private void ShowLog(string text)
        {
            try
            {
                if (logTxt.IsDisposed)
                {
                    Thread.CurrentThread.Abort();
                    return;
                }
                if (logTxt.InvokeRequired)
                {
                    var ui = new ShowLogDelegate(ShowLog);
                    Invoke(ui, new object[] {text});
                }
                else
                {
                    if (logTxt == null || logTxt.IsDisposed) return;
                    Log.WriteUILog(text);
                    // Splitting on both characters turns "\r\n" into an empty piece between the
                    // two lines, which is why an empty entry is removed below.
                    var data = text.Split('\r', '\n');
                    var lts = new List<string>(logTxt.Lines);
                    // Caps the box. When the current lines plus the new pieces exceed 50, the new
                    // pieces are added, one empty entry is removed, and only the last 25 are kept.
                    // Example: 48 lines plus "a\r\nb" (split into "a", "", "b") gives 51 > 50. The
                    // empty entry is dropped, giving 50, and the last 25 are kept.
                    if (lts.Count + data.Length > 50)
                    {
                        lts.AddRange(data);
                        lts.Remove("");

                        lts.RemoveRange(0, lts.Count - 25);
                        logTxt.Lines = lts.ToArray();
                        // The trailing newline makes the next appended message start on its own
                        // line.
                        logTxt.AppendText("\n");
                    }
                    else
                    {
                        // Text that already contains a line break is appended as it is; otherwise
                        // a newline is added.
                        if (text.Contains("\n"))
                            logTxt.AppendText(text);
                        else
                        {
                            logTxt.AppendText(text + "\n");
                        }                       
                    }
                }
            }
            catch(Exception)
            {
            }
        }

        #region 进度条

        /// <summary>
        /// Shows the bar and sets its range. The value is reset to 0 before Maximum changes, so a
        /// stale value never exceeds the new maximum.
        /// </summary>
        private void SetPgValMax(int value)
        {
            try
            {
                if (tsPgBar.IsDisposed)
                {
                    Thread.CurrentThread.Abort();
                    return;
                }
                if (logTxt.InvokeRequired)
                {
                    var ui = new InitProgressBarDelegate(SetPgValMax);
                    Invoke(ui, new object[] {value});
                }
                else
                {
                    if (tsPgBar == null || tsPgBar.IsDisposed) return;

                    tsPgBar.Visible = true;
                    tsPgBar.Value = 0;
                    tsPgBar.Maximum = value;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///     正数表示串口读取的数据；负数表示串口写入的数据
        /// </summary>
        /// <param name="value"></param>
        private void PgValueChanged(int value)
        {
            try
            {
                if (logTxt.IsDisposed)
                {
                    Thread.CurrentThread.Abort();
                    return;
                }

                if (logTxt.InvokeRequired)
                {
                    var ui = new UpdateProgressBarDelegate(PgValueChanged);
                    Invoke(ui, new object[] {value});
                }
                else
                {
                    if (tsPgBar == null || tsPgBar.IsDisposed) return;

                    if (tsPgBar.Value + value <= tsPgBar.Maximum)
                    {
                        tsPgBar.Value += value;
                    }
                    else
                    {
                        tsPgBar.Value = tsPgBar.Maximum;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets an absolute value, clamped: 120 with Maximum 100 shows 100.
        /// </summary>
        private void PgChanged(int value)
        {
            try
            {
                if (logTxt.IsDisposed)
                {
                    Thread.CurrentThread.Abort();
                    return;
                }

                if (logTxt.InvokeRequired)
                {
                    var ui = new UpdateProgressBarDelegate(PgChanged);
                    Invoke(ui, new object[] {value});
                }
                else
                {
                    if (tsPgBar == null || tsPgBar.IsDisposed) return;

                    if (value <= tsPgBar.Maximum)
                    {
                        tsPgBar.Value = value;
                    }
                    else
                    {
                        tsPgBar.Value = tsPgBar.Maximum;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion 进度条

        /// <summary>
        ///     升级结束
        /// </summary>
        private void ChangeUIByStop()
        {
            try
            {
                if (logTxt.IsDisposed)
                {
                    Thread.CurrentThread.Abort();
                    return;
                }

                if (logTxt.InvokeRequired)
                {
                    var ui = new ChangeUIByStopDelegate(ChangeUIByStop);
                    Invoke(ui);
                }
                else
                {
                    tsmutSelect.Enabled = true;
                    openfileTsbtn.Enabled = true;
                    commConfigTsbtn.Enabled = true;
                    expertConfigTsBtn.Enabled = true;
                    tsPgBar.Visible = false;
                    startUpdateTsBtn.Image = Resources.downloads32;
                    startUpdateTsBtn.Text = UpdateNotify.StartUpdate;
                    if (_progressType == E_ProgressType.EtherCATSlave)
                    {
                        // Only EtherCAT runs had the start button disabled, so only they need it
                        // enabled again.
                        startUpdateTsBtn.Enabled = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///     正在升级
        /// </summary>
        private void ChangeUIByStart()
        {
            tsmutSelect.Enabled = false;
            openfileTsbtn.Enabled = false;
            commConfigTsbtn.Enabled = false;
            expertConfigTsBtn.Enabled = false;
            startUpdateTsBtn.Image = Resources.stop32;
            startUpdateTsBtn.Text = UpdateNotify.Stop;
            if (_progressType == E_ProgressType.EtherCATSlave)
            {
                // A batch EtherCAT write has no Stop, so the button is disabled until
                // ExecuteBatchECT finishes.
                startUpdateTsBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Disables the start button while the online check is changing the PLC address;
        /// UnlockStartBtn reverses it.
        /// </summary>
        private void LockStartBtn()
        {
            try
            {
                if (logTxt.IsDisposed)
                {
                    Thread.CurrentThread.Abort();
                    return;
                }
                if (logTxt.InvokeRequired)
                {
                    var ui = new LockStartBtnDelegate(LockStartBtn);
                    Invoke(ui);
                }
                else
                {
                    startUpdateTsBtn.Enabled = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Counterpart of LockStartBtn, reached through UnlockBtnStart after a poll pass.
        /// </summary>
        private void UnlockStartBtn()
        {
            try
            {
                if (logTxt.IsDisposed)
                {
                    Thread.CurrentThread.Abort();
                    return;
                }
                if (logTxt.InvokeRequired)
                {
                    var ui = new UnlockStartBtnDelegate(UnlockStartBtn);
                    Invoke(ui);
                }
                else
                {
                    startUpdateTsBtn.Enabled = true;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion UI 接口方法

        #region 线程

        /// <summary>
        ///     升级线程
        /// </summary>
        /// <param name="commMode"></param>
        private void StartUpdate(object commMode)
        {
            // Runs on _thd. The result goes into _updateResult before the UI is reset, so
            // StartUpdate() reads the final value once the semaphore is released.
            try
            {
                _updateResult = _progress.DeviceAutoUpdate(_fmPath, (E_CommMode) commMode, _progressType);
                ShowLog(_updateResult ? UpdateNotify.UpdateSuccess : UpdateNotify.UpdateFail);
                ChangeUIByStop();
                _progress.StopUpdate(_progressType);
                _isMonitor = true;
            }
            catch (Exception)
            {
                // Any exception counts as a failed upgrade.
                _updateResult = false;
                ShowLog(UpdateNotify.UpdateFail);
                ChangeUIByStop();
                _isMonitor = true;
            }
            finally
            {
                // 通知服务调用方升级结束
                if (Appconfig.IsServiceCommand)
                {
                    // The release is made only in service mode, which matches the wait in
                    // StartUpdate(); an interactive upgrade has no waiter.
                    _semaphore.Release();
                }
            }
        }

        #endregion 线程

        #region 获取界面属性

        /// <summary>
        /// OpenFileDialog filters are "label|pattern" pairs. Types without a case, such as
        /// StandAlone, show every file. The EtherCAT entry lists three patterns joined by ';' under
        /// a single label.
        /// </summary>
        private string GetFileFilter()
        {
            var filter = "*.*";
            switch (_progressType)
            {
                case E_ProgressType.Servo:
                    filter = "*.ds|*.ds";
                    break;

                case E_ProgressType.PLC:
                    filter = "*.fwd|*.fwd|*.sys|*.sys|*.bin|*.bin|*.*|*.*";
                    break;

                case E_ProgressType.LD:
                    filter = "*.bin|*.bin";
                    break;

                case E_ProgressType.StepDriver:
                    filter = "*.ds|*.ds";
                    break;

                case E_ProgressType.VFDEtherCAT:
                    filter = "*.ds|*.ds";
                    break;

                case E_ProgressType.VFDCANopen:
                    filter = "*.ds|*.ds";
                    break;

                case E_ProgressType.ServoMotor:
                    filter = "*.dat|*.dat";
                    break;
                case E_ProgressType.ServoPanel:
                    filter = "*.ds|*.ds|*.bin|*.bin";
                    break;
                case E_ProgressType.VFD:
                    filter = "*.ds|*.ds|*.bin|*.bin";
                    break;
                case E_ProgressType.AllInOneServo:
                    filter = "*.ds|*.ds";
                    break;
                case E_ProgressType.EtherCATSlave:
                    filter = "下载文件|*.efw;*.bin;*.sys";
                    break;
            }
            return filter;
        }

        /// <summary>
        /// Serial port name of each type, or "Eth" for an Ethernet link; an empty string for types
        /// without a case, such as EtherCATSlave and StandAlone.
        /// </summary>
        private string GetCommPort(E_ProgressType type)
        {
            switch (type)
            {
                case E_ProgressType.Servo:
                    return Appconfig.ServoCOMPort;

                case E_ProgressType.PLC:
                    return Appconfig.PLCCOMPort;

                case E_ProgressType.LD:
                    return Appconfig.LDCOMPort;

                case E_ProgressType.StepDriver:
                    return Appconfig.SDCOMPort;

                case E_ProgressType.VFDEtherCAT:
                    return Appconfig.FCCOMPort;

                case E_ProgressType.VFDCANopen:
                    return Appconfig.VfdCanOpenComPort;

                case E_ProgressType.ServoMotor:
                    return Appconfig.ServoMotorComPort;
                case E_ProgressType.ServoPanel:
                    return Appconfig.ServoPanelComPort;
                case E_ProgressType.VFD:
                    return Appconfig.VFDComPort;
                case E_ProgressType.AllInOneServo:
                    return Appconfig.AllInOneServoComPort;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns -1 for types with no stored baud rate, such as LD.
        /// </summary>
        private int GetBaudRate(E_ProgressType type)
        {
            switch (type)
            {
                case E_ProgressType.Servo:
                    return Appconfig.ServoBaudrate;

                case E_ProgressType.PLC:
                    return Appconfig.PLCBaudrate;

                case E_ProgressType.StepDriver:
                    return Appconfig.SDBaudrate;

                case E_ProgressType.VFDEtherCAT:
                    return Appconfig.FCBaudrate;

                case E_ProgressType.VFDCANopen:
                    return Appconfig.VfdCanOpenBaudrate;

                case E_ProgressType.ServoMotor:
                    return Appconfig.ServoMotorBaudRate;
                case E_ProgressType.ServoPanel:
                    return Appconfig.ServoPanelBaudRate;
                case E_ProgressType.VFD:
                    return Appconfig.VFDBaudRate;
                case E_ProgressType.AllInOneServo:
                    return Appconfig.AllInOneServoBaudRate;
            }
            return -1;
        }

        /// <summary>
        /// Same as GetBaudRate except for PLC, which upgrades at PLCBootBaudRate.
        /// </summary>
        private int GetBootBaudRate(E_ProgressType type)
        {
            switch (type)
            {
                case E_ProgressType.Servo:
                    return Appconfig.ServoBaudrate;

                case E_ProgressType.PLC:
                    return Appconfig.PLCBootBaudRate;

                case E_ProgressType.StepDriver:
                    return Appconfig.SDBaudrate;

                case E_ProgressType.VFDEtherCAT:
                    return Appconfig.FCBaudrate;

                case E_ProgressType.VFDCANopen:
                    return Appconfig.VfdCanOpenBaudrate;

                case E_ProgressType.ServoMotor:
                    return Appconfig.ServoMotorBaudRate;
                case E_ProgressType.ServoPanel:
                    return Appconfig.ServoPanelBaudRate;
                case E_ProgressType.VFD:
                    return Appconfig.VFDBaudRate;
                case E_ProgressType.AllInOneServo:
                    return Appconfig.AllInOneServoBaudRate;
            }
            return -1;
        }

        /// <summary>
        /// Only PLC and LD have an upgrade address; other types get an empty string.
        /// </summary>
        private string GetBootIP(E_ProgressType type)
        {
            switch (type)
            {
                case E_ProgressType.PLC:
                    return Appconfig.PLCBootIP;

                case E_ProgressType.LD:
                    return Appconfig.LDIP;
            }
            return "";
        }

        /// <summary>
        /// Station numbers exist only for AllInOneServo; every other type reports 0.
        /// </summary>
        private int GetStationNo(E_ProgressType type)
        {
            switch (type)
            {
                case E_ProgressType.AllInOneServo:
                    return Appconfig.AllInOneServoStationNo;
            }
            return 0;
        }

        /// <summary>
        /// Builds the communication text for the status bar. For example, a PLC on "COM3" at 115200
        /// fills CommComParas with "COM3" and "115200"; an Ethernet PLC shows RemoteIP and any
        /// other Ethernet type shows LDIP.
        /// </summary>
        private string GetCommParas(E_ProgressType type, string commPort, int baudRate, int stationNo)
        {
            if (type == E_ProgressType.AllInOneServo)
            {
                return string.Format(UpdateNotify.CommComParasV2, stationNo, commPort, baudRate);
            }
            if (type == E_ProgressType.EtherCATSlave)
            {
                var netWorkCardInfo = GetNetWorkCardInfo(Appconfig.EtherCATSlaveAdapter);
                return string.Format(UpdateNotify.EtherCATSlaveCommPara, netWorkCardInfo);
            }
            var ipOrBaudFormat = commPort == E_CommMode.Eth.ToString() ? UpdateNotify.CommEthParas : UpdateNotify.CommComParas;
            var ipOrBaudText = commPort == E_CommMode.Eth.ToString() ?
                (type == E_ProgressType.PLC ? Appconfig.RemoteIP : Appconfig.LDIP) : baudRate.ToString();
            return string.Format(ipOrBaudFormat, commPort, ipOrBaudText);
        }

        /// <summary>
        /// Any PLC mode value other than Factory or User displays as Expert; non-PLC types show
        /// nothing.
        /// </summary>
        private string GetDownloadMode(E_ProgressType type)
        {

            if (type == E_ProgressType.PLC)
            {
                if (Appconfig.PLC_DownloadMode == (int)E_DownloadMode.Factory)
                {
                    return UpdateNotify.FactoryMode;
                }
                else if (Appconfig.PLC_DownloadMode == (int)E_DownloadMode.User)
                {
                    return UpdateNotify.UserMode;
                }
                return UpdateNotify.ExpertMode;
            }

            return "";
        }

        #endregion 获取界面属性

        #region PLC在线检查

        /// <summary>
        ///     开始及PLC在线检查
        /// </summary>
        private void CheckPLCIsOnline()
        {
            // Starts the single poll loop on the thread pool; it is called once, from
            // MainForm_Load.
            _checkPLCOnlineThreadFlag = true;
            _isMonitor = true;
            ThreadPool.QueueUserWorkItem(Connect);
        }

        /// <summary>
        /// Poll loop. Each pass rebuilds the protocol from the current Appconfig, so setting
        /// changes take effect on the next pass. Over Ethernet, LocalIP is passed by ref, so
        /// InitProtocol can write it back, along with the StartSetIP callback. Failures mark the
        /// PLC offline, and the loop sleeps about 100 ms between passes.
        /// </summary>
        private void Connect(object o)
        {
            while (_checkPLCOnlineThreadFlag)
            {
                try
                {
                    if (_isMonitor && _progressType == E_ProgressType.PLC)
                    {
                        if (Appconfig.PLCCOMPort == E_CommMode.Eth.ToString())
                        {
                            _checkPLCpg.InitProtocol(ref Appconfig.LocalIP, Appconfig.RemoteIP, StartSetIP);
                        }
                        else
                        {
                            _checkPLCpg.InitProtocol(Appconfig.PLCCOMPort, Appconfig.PLCBaudrate, E_ProgressType.PLC);
                        }

                        _plcOnline = _checkPLCpg.CheckPLCOnline();
                        ShowOnlineState();
                        // Ends an address-setting phase if StartSetIP ran during this pass.
                        UnlockBtnStart();
                    }
                }
                catch (Exception)
                {
                    _plcOnline = false;
                    ShowOnlineState();
                }
                Thread.Sleep(100);
            }
            // Runs once after closing clears the flag, to refresh or clear the label one last
            // time.
            ShowOnlineState();
        }

        /// <summary>
        ///     暂停PLC的在线更新
        /// </summary>
        private void PauseOnlineCheck()
        {
            // Clearing both flags blanks the online label. The checker is stopped and replaced, so
            // the next poll starts with a fresh PLCAdditionalProcess.
            _plcOnline = false;
            _isMonitor = false;
            if (_checkPLCpg != null)
            {
                _checkPLCpg.Stop();
                _checkPLCpg = new PLCAdditionalProcess();
            }
            ShowCommTsLab();
        }

        /// <summary>
        ///     更改IP方式进行下载开始
        /// </summary>
        private void StartSetIP()
        {
            // Callback from InitProtocol. Together with UnlockBtnStart it brackets the address
            // change, keeping the start button disabled until the next poll pass completes.
            _isSetIP = true;
            LockStartBtn();
            ShowLog(UpdateNotify.StartSetIP);
        }

        /// <summary>
        ///     更改IP方式下载结束
        /// </summary>
        private void UnlockBtnStart()
        {
            // Does nothing unless StartSetIP ran; this makes unlocking and the closing log line
            // happen once per address change.
            if (!_isSetIP) return;

            UnlockStartBtn();
            ShowLog(UpdateNotify.EndSetIP);
            _isSetIP = false;
        }

        #endregion PLC在线检查

        #region CPU配置

        /// <summary>
        ///     CPU下载个数
        /// </summary>
        private void tsmuiCPUConfig_Click(object sender, EventArgs e)
        {
            // The dialog starts from the current per-CPU flags. On OK the count is persisted and
            // the flags replaced; DataToUI rebuilds the flags as all true from the saved count on
            // the next start.
            var form = new CPUConfigForm(ServoFile.DownLoadCpu);
            if (form.ShowDialog() != DialogResult.OK) return;

            Appconfig.ServoCPUCount = form.CPUCount;
            ServoFile.DownLoadCpu = form.DownLoadSelected;
        }

        #region 专家模式下载

        /// <summary>
        /// 专家模式下载点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void expertConfigTsBtn_Click(object sender, EventArgs e)
        {
            // The section information of the selected file is checked before the dialog opens; if
            // the check fails, its message is shown and nothing changes. On OK the chosen sections
            // are stored in PLCFile.ExpertModeDownloadLst.
            var form = new PLCExpertConfigForm(_fmPath);
            string errInfo;
            if (!form.CheckFileSecInfo(out errInfo))
            {
                MessageBox.Show(errInfo, @"提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (form.ShowDialog() != DialogResult.OK) return;

            PLCFile.ExpertModeDownloadLst = form.SelectedSecLst;
        }

        #endregion

        #endregion CPU配置

        #region 升级管理接口

        /// <summary>
        /// Delegate types used by the UI helpers to re-invoke themselves through Invoke; each
        /// signature matches the method it wraps.
        /// </summary>
        private delegate void ChangeUIByStopDelegate();

        private delegate void InitProgressBarDelegate(int value);

        private delegate void LockStartBtnDelegate();

        private delegate void ShowLogDelegate(string text);

        private delegate void ShowOnlineStateDelegate();

        private delegate void UnlockStartBtnDelegate();

        private delegate void UpdateProgressBarDelegate(int value);

		private void tsmutSelect_Click(object sender, EventArgs e)
        {
            
        }

		/// <summary>
		/// Remote serial upgrade. The port and file are written into Appconfig, so they are
		/// persisted on closing, and the result is StartUpdate's: an empty string on success.
		/// </summary>
		public string UpgradeFirmwareWithCom(string firmwareFilePath, string comNo)
		{
			Appconfig.PLCCOMPort = comNo;
			Appconfig.File = firmwareFilePath;

			_fmPath = Appconfig.File;

			return StartUpdate();
		}

		public string UpgradeFirmwareWithTcpIp(string firmwareFilePath, string ip)
		{
			// Setting the port to "Eth" makes StartUpdateService choose Ethernet and use PLCBootIP
			// as the target address.
			Appconfig.PLCCOMPort = E_CommMode.Eth.ToString();
			Appconfig.PLCBootIP = ip;
			Appconfig.File = firmwareFilePath; 
			Appconfig.LocalIP = string.Empty;

			_fmPath = Appconfig.File;

			return StartUpdate();
		}

		#endregion 升级管理接口
		/// <summary>
		/// Apart from the two upgrade methods above, each interface member shown here throws
		/// NotSupportedException.
		/// </summary>
		public string DownLoadUserData(int DataIndex)
		{
			throw new NotSupportedException();
		}

		public string DownloadPrj(bool IsSerectDL, string IsModbusDL, bool IsOnlineDL, bool DLUserData)
		{
			throw new NotSupportedException();
		}

		public string Eth_Active()
		{
			throw new NotSupportedException();
		}

		public string Eth_Download()
		{
			throw new NotSupportedException();
		}

		public string Eth_Scan()
		{
			throw new NotSupportedException();
		}

		public string Eth_Sel_Functionmodule(ushort slaveIndex, ushort val)
		{
			throw new NotSupportedException();
		}

		public string OpenPrj(string filePath)
		{
			throw new NotSupportedException();
		}

		public string ReleaseSerialPort()
		{
			throw new NotSupportedException();
		}

		public string RunPLC()
		{
			throw new NotSupportedException();
		}

		public string StopPLC()
		{
			throw new NotSupportedException();
		}

		public string DownLoadUserData(string IsModbusDL, int DataIndex)
		{
			throw new NotSupportedException();
		}

		public string PLCInit(string IsModbusDL)
		{
			throw new NotSupportedException();
		}

		public string ReadCoil(string IsModbusDL, int FstCoilAddr, out bool Val)
		{
			throw new NotSupportedException();
		}

		public string ReadReg(string IsModbusDL, int FstRegAddr, out ushort Val)
		{
			throw new NotSupportedException();
		}

		public string ReadReg(string IsModbusDL, int FstRegAddr, out short Val)
		{
			throw new NotSupportedException();
		}

		public string ReadRegInitVal(string IsModbusDL)
		{
			throw new NotSupportedException();
		}

		public string RunPLC(string IsModbusDL)
		{
			throw new NotSupportedException();
		}

		public string StopPLC(string IsModbusDL)
		{
			throw new NotSupportedException();
		}

		public string UploadPrj(string IsModbusDL)
		{
			throw new NotSupportedException();
		}

		public string SaveAs(string fileName)
		{
			throw new NotSupportedException();
		}

		public string WriteClock(string IsModbusDL)
		{
			throw new NotSupportedException();
		}

		public string WriteCoil(string IsModbusDL, int FstCoilAddr, bool Val)
		{
			throw new NotSupportedException();
		}

		public string WriteReg(string IsModbusDL, int FstRegAddr, ushort Val)
		{
			throw new NotSupportedException();
		}

		public string WriteReg(string IsModbusDL, int FstRegAddr, short Val)
		{
			throw new NotSupportedException();
		}

		public string WriteRegInitVal(string IsModbusDL)
		{
			throw new NotSupportedException();
		}

		public string DownloadPrjByOnlyDownload(bool IsSerectDL, string IsModbusDL, bool IsOnlineDL, bool DLUserData)
		{
			throw new NotSupportedException();
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, wires their events, and applies localized text and layout from the
        /// form's resources. The table holds the menu in row 0, the log in row 1 and the status bar
        /// in row 2.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            statusStrip1 = new StatusStrip();
            tslblProduct = new ToolStripStatusLabel();
            commNumTsLab = new ToolStripStatusLabel();
            onofflineStateTsLab = new ToolStripStatusLabel();
            tsPgBar = new ToolStripProgressBar();
            tsldownLoadMode = new ToolStripStatusLabel();
            tableLayoutPanel1 = new TableLayoutPanel();
            logTxt = new RichTextBox();
            menuStrip1 = new MenuStrip();
            tsmutSelect = new ToolStripMenuItem();
            openfileTsbtn = new ToolStripMenuItem();
            commConfigTsbtn = new ToolStripMenuItem();
            tsmuiCPUConfig = new ToolStripMenuItem();
            expertConfigTsBtn = new ToolStripMenuItem();
            startUpdateTsBtn = new ToolStripMenuItem();
            openFileDialog1 = new OpenFileDialog();
            statusStrip1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            menuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // statusStrip1
            // 
            statusStrip1.Items.AddRange(new ToolStripItem[] {tslblProduct, commNumTsLab, onofflineStateTsLab, tsPgBar, tsldownLoadMode});
            resources.ApplyResources(statusStrip1, "statusStrip1");
            statusStrip1.Name = "statusStrip1";
            // 
            // tslblProduct
            // 
            tslblProduct.Name = "tslblProduct";
            resources.ApplyResources(tslblProduct, "tslblProduct");
            // 
            // commNumTsLab
            // 
            commNumTsLab.BorderSides = ToolStripStatusLabelBorderSides.Left;
            commNumTsLab.Name = "commNumTsLab";
            resources.ApplyResources(commNumTsLab, "commNumTsLab");
            commNumTsLab.Spring = true;
            // 
            // onofflineStateTsLab
            // 
            onofflineStateTsLab.DoubleClickEnabled = true;
            onofflineStateTsLab.Name = "onofflineStateTsLab";
            resources.ApplyResources(onofflineStateTsLab, "onofflineStateTsLab");
            onofflineStateTsLab.DoubleClick += onofflineStateTsLab_DoubleClick;
            onofflineStateTsLab.MouseEnter += onofflineStateTsLab_MouseEnter;
            onofflineStateTsLab.MouseLeave += onofflineStateTsLab_MouseLeave;
            // 
            // tsPgBar
            // 
            tsPgBar.Name = "tsPgBar";
            resources.ApplyResources(tsPgBar, "tsPgBar");
            // 
            // tsldownLoadMode
            // 
            tsldownLoadMode.Name = "tsldownLoadMode";
            resources.ApplyResources(tsldownLoadMode, "tsldownLoadMode");
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(statusStrip1, 0, 2);
            tableLayoutPanel1.Controls.Add(logTxt, 0, 1);
            tableLayoutPanel1.Controls.Add(menuStrip1, 0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // logTxt
            // 
            logTxt.BackColor = Color.Black;
            resources.ApplyResources(logTxt, "logTxt");
            logTxt.ForeColor = SystemColors.Window;
            logTxt.Name = "logTxt";
            logTxt.ReadOnly = true;
            // 
            // menuStrip1
            // 
            menuStrip1.Items.AddRange(new ToolStripItem[] {tsmutSelect, openfileTsbtn, commConfigTsbtn, tsmuiCPUConfig, expertConfigTsBtn, startUpdateTsBtn});
            resources.ApplyResources(menuStrip1, "menuStrip1");
            menuStrip1.Name = "menuStrip1";
            // 
            // tsmutSelect
            // 
            tsmutSelect.Image = Resources.selection32;
            tsmutSelect.Name = "tsmutSelect";
            resources.ApplyResources(tsmutSelect, "tsmutSelect");
            // 
            // openfileTsbtn
            // 
            openfileTsbtn.Image = Resources.open32;
            openfileTsbtn.Name = "openfileTsbtn";
            resources.ApplyResources(openfileTsbtn, "openfileTsbtn");
            openfileTsbtn.Click += openfileTsbtn_Click;
            // 
            // commConfigTsbtn
            // 
            commConfigTsbtn.Image = Resources.paraconfig32;
            commConfigTsbtn.Name = "commConfigTsbtn";
            resources.ApplyResources(commConfigTsbtn, "commConfigTsbtn");
            commConfigTsbtn.Click += commConfigTsbtn_Click;
            // 
            // tsmuiCPUConfig
            // 
            tsmuiCPUConfig.Image = Resources.cpu32;
            tsmuiCPUConfig.Name = "tsmuiCPUConfig";
            resources.ApplyResources(tsmuiCPUConfig, "tsmuiCPUConfig");
            tsmuiCPUConfig.Click += tsmuiCPUConfig_Click;
            // 
            // expertConfigTsBtn
            // 
            expertConfigTsBtn.Image = Resources.expertConfig;
            expertConfigTsBtn.Name = "expertConfigTsBtn";
            resources.ApplyResources(expertConfigTsBtn, "expertConfigTsBtn");
            expertConfigTsBtn.Click += expertConfigTsBtn_Click;
            // 
            // startUpdateTsBtn
            // 
            startUpdateTsBtn.Image = Resources.downloads32;
            startUpdateTsBtn.Name = "startUpdateTsBtn";
            resources.ApplyResources(startUpdateTsBtn, "startUpdateTsBtn");
            startUpdateTsBtn.Click += startUpdateTsBtn_Click;
            // 
            // openFileDialog1
            // 
            openFileDialog1.FileName = "openFileDialog1";
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MainMenuStrip = menuStrip1;
            MaximizeBox = false;
            Name = "MainForm";
            FormClosing += MainForm_FormClosing;
            Load += MainForm_Load;
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ResumeLayout(false);
        }

		/// <summary>
		///     服务日志
		/// </summary>
		public class ServiceLog
		{
			/// <summary>
			/// Messages are kept in the order they are added.
			/// </summary>
			private readonly List<string> _messages = new List<string>();
			public void AddLog(string message)
			{
				_messages.Add(message);
			}

			/// <summary>
			/// Joins the messages with the platform newline; with no messages the result is an
			/// empty string.
			/// </summary>
			public override string ToString()
			{
				return string.Join(Environment.NewLine, _messages.ToArray());
			}
		}
	}
}
