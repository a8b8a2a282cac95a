using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FM_Update.Common;
using FM_Update.Data;
using FM_Update.Data.PLC;
using FM_Update.UpdateProgress.PLCUpdate;

namespace FM_Update.UpdateProgress
{
    /// <summary>
    /// 固件升级：打开到设备的连接（串口或网口），按文件类型取出要下载的段，分帧发给设备的 boot loader，
    /// 进度和日志通过构造时传入的回调报告
    /// </summary>
    public class MainProgress
    {
        /// <summary>
        /// Used both as the TCP connect timeout and as the wait for each boot loader reply.
        /// </summary>
        private const int FrameTimeoutMs = 3000;

        private readonly Action<string> _showLog;
        private readonly Action<int> _setPgValMax;
        private readonly Action<int> _pgValueChanged;

        private string _ip;
        private string _port;
        private int _baudRate;
        private BootLink _link;
        /// <summary>
        /// Volatile because StopUpdate sets it from another thread while Send is looping; Request
        /// reads it before every frame.
        /// </summary>
        private volatile bool _stop;

        public MainProgress(Action<string> showLog, Action<int> setPgValMax, Action<int> pgValueChanged)
        {
            _showLog = showLog;
            _setPgValMax = setPgValMax;
            _pgValueChanged = pgValueChanged;
        }

        /// <summary>
        /// 串口升级
        /// </summary>
        public void InitProtocol(string port, int baudRate, E_ProgressType type)
        {
            // Any open link is closed first, so the next DeviceAutoUpdate opens a fresh one with
            // these settings.
            DisConnect();
            _ip = null;
            _port = port;
            _baudRate = baudRate;
        }

        /// <summary>
        /// 网口升级
        /// </summary>
        public void InitProtocol(string ip, E_ProgressType type)
        {
            DisConnect();
            _ip = ip;
            _port = null;
        }

        /// <summary>
        /// 升级一个文件；成功返回 true
        /// </summary>
        public bool DeviceAutoUpdate(string file, E_CommMode commMode, E_ProgressType type)
        {
            // Cleared on every call, so a StopUpdate from an earlier run does not cancel this one.
            _stop = false;
            try
            {
                var firmwares = new List<Firmware>();
                UpdateErr err = type == E_ProgressType.PLC ? ReadPLCFile(file, commMode, firmwares) : ReadPlainFile(file, firmwares);
                if (err == UpdateErr.Success)
                {
                    err = Send(firmwares);
                }
                if (err != UpdateErr.Success)
                {
                    _showLog(MultiLanguage.ErrString(err));
                }
                return err == UpdateErr.Success;
            }
            catch (Exception ex)
            {
                _showLog(ex.Message);
                return false;
            }
            finally
            {
                // The link is always closed when the call ends, whether it succeeds, fails or
                // throws.
                DisConnect();
            }
        }

        /// <summary>
        /// 停止正在进行的升级
        /// </summary>
        public void StopUpdate(E_ProgressType type)
        {
            _stop = true;
            DisConnect();
        }

        public void DisConnect()
        {
            // Clears the field before disposing, so Request, which copies _link into a local, sees
            // either the old link or null. This can run on the StopUpdate thread.
            BootLink link = _link;
            _link = null;
            if (link != null)
            {
                link.Dispose();
            }
        }

        /// <summary>
        /// 一个固件：固件信息和要写入的各段（内存地址与帧数据的来源）
        /// </summary>
        private class Firmware
        {
            /// <summary>
            /// PLC firmwares from .bin/.MLO files and plain firmwares keep the default Info, and
            /// BeginPayload sends it unchanged.
            /// </summary>
            public PLCFWInfo Info;
            public List<SecInfo_Basic> Sections = new List<SecInfo_Basic>();
            public bool IsBin;
            /// <summary>
            /// Set only for non-PLC files. NextFrame reads from this array instead of PLCFile's
            /// static buffer.
            /// </summary>
            public byte[] Plain;
        }

        private UpdateErr ReadPLCFile(string file, E_CommMode commMode, List<Firmware> firmwares)
        {
            // The download mode decides which sections of a .sys/.fwd firmware are sent (see
            // PLCFile.GetActualDownloadSecInfo).
            E_DownloadMode mode = (E_DownloadMode)Appconfig.PLC_DownloadMode;
            if (file.EndsWith("fwd"))
            {
                List<int> versions;
                List<PLCFWInfo> infos;
                List<List<object>> secInfos;
                E_FileType fileType;
                UpdateErr err = PLCFile.ParsePLCFiles(file, commMode, out versions, out infos, out secInfos, out fileType);
                for (int i = 0; err == UpdateErr.Success && i < versions.Count; i++)
                {
                    // The version picks the element type that GetActualDownloadSecInfo expects:
                    // SecInfo_Basic for 1, SecInfo_V2 otherwise.
                    object secs = versions[i] == 1 ? (object)secInfos[i].Cast<SecInfo_Basic>().ToList() : secInfos[i].Cast<SecInfo_V2>().ToList();
                    firmwares.Add(new Firmware { Info = infos[i], Sections = PLCFile.GetActualDownloadSecInfo(versions[i], mode, secs) });
                }
                return err;
            }

            int fileVersion;
            PLCFWInfo fwInfo;
            object secInfo;
            E_FileType type;
            UpdateErr result = PLCFile.ParsePLCFile(file, commMode, out fileVersion, out fwInfo, out secInfo, out type);
            if (result == UpdateErr.Success)
            {
                // A .bin or .MLO file becomes one section starting at file address 0 and memory
                // address 0. It covers the whole buffer that PLCFile holds.
                firmwares.Add(type == E_FileType.Sys
                    ? new Firmware { Info = fwInfo, Sections = PLCFile.GetActualDownloadSecInfo(fileVersion, mode, secInfo) }
                    : new Firmware { IsBin = true, Sections = { new SecInfo_Basic { SecLen = PLCFile.GetBinDataTotalLen() } } });
            }
            return result;
        }

        /// <summary>
        /// 其他设备：整个文件从地址 0 起写入
        /// </summary>
        private UpdateErr ReadPlainFile(string file, List<Firmware> firmwares)
        {
            byte[] data = File.ReadAllBytes(file);
            // One section over the whole file at address 0. For example, a 2500-byte file goes out
            // as frames of 1024, 1024 and 452 bytes.
            firmwares.Add(new Firmware { Plain = data, Sections = { new SecInfo_Basic { SecLen = (uint)data.Length } } });
            return UpdateErr.Success;
        }

        private UpdateErr Send(List<Firmware> firmwares)
        {
            // PLC frames are read from PLCFile's static buffer, so no other file may be parsed
            // between ReadPLCFile and this call.
            _link = _ip != null ? BootLink.OpenTcp(_ip, FrameTimeoutMs) : BootLink.OpenSerial(_port, _baudRate);
            if (_link == null)
            {
                return UpdateErr.ConnectFail;
            }
            _showLog(_ip != null ? _ip : _port + " " + _baudRate);
            // The progress maximum is the byte total of all sections of all firmwares. It is
            // summed as long, then cast to int.
            _setPgValMax((int)firmwares.Sum(f => f.Sections.Sum(s => (long)s.SecLen)));

            foreach (Firmware firmware in firmwares)
            {
                // Per firmware the order is Begin (info and section table), then Data frames, then
                // End with the checksum. The first error stops everything.
                UpdateErr err = Request(BootProtocol.Begin, BeginPayload(firmware));
                // The checksum runs over every data byte of this firmware, across all of its
                // sections.
                uint sum = 0;
                foreach (SecInfo_Basic sec in firmware.Sections)
                {
                    if (err != UpdateErr.Success) break;
                    _showLog(string.Format("0x{0:X8} {1}", sec.MemAddr, sec.SecLen));
                    uint fileAddr = sec.FileAddr;
                    uint frameAddr = fileAddr;
                    byte[] frame;
                    while (err == UpdateErr.Success && NextFrame(firmware, sec, ref fileAddr, out frame))
                    {
                        // A last .bin frame is padded to its fixed size; only its own bytes are sent.
                        Array.Resize(ref frame, (int)(fileAddr - frameAddr));
                        // Memory address of the frame. For example, a section with FileAddr 0x100
                        // and MemAddr 0x08000000 sends its frame at file 0x500 to 0x08000400.
                        uint memAddr = sec.MemAddr + frameAddr - sec.FileAddr;
                        frameAddr = fileAddr;
                        // Data payload: the 4-byte memory address in BitConverter byte order,
                        // followed by the frame bytes.
                        err = Request(BootProtocol.Data, BitConverter.GetBytes(memAddr).Concat(frame).ToArray());
                        sum += BootProtocol.Sum(frame, 0, frame.Length);
                        // Reports the increment, not a running total.
                        _pgValueChanged(frame.Length);
                    }
                }
                if (err == UpdateErr.Success)
                {
                    // A refused End is reported as CheckFail (see Request).
                    err = Request(BootProtocol.End, BitConverter.GetBytes(sum));
                }
                if (err != UpdateErr.Success)
                {
                    return err;
                }
            }
            return UpdateErr.Success;
        }

        /// <summary>
        /// 下一帧，fileAddr 移到帧后；段发完时返回 false
        /// </summary>
        private static bool NextFrame(Firmware firmware, SecInfo_Basic sec, ref uint fileAddr, out byte[] frame)
        {
            if (firmware.IsBin)
            {
                return PLCFile.GetBinDataFram(ref fileAddr, out frame);
            }
            if (firmware.Plain != null)
            {
                // Plain sections start at file address 0, so SecLen - fileAddr is the number of
                // bytes left. The mixed int/uint Min is evaluated as long.
                int length = (int)Math.Min(PLCFile.PackLen, sec.SecLen - fileAddr);
                frame = new byte[Math.Max(length, 0)];
                Array.Copy(firmware.Plain, fileAddr, frame, 0, frame.Length);
                fileAddr += (uint)frame.Length;
                return frame.Length > 0;
            }
            // Sys/fwd sections read from PLCFile's static buffer, up to the section's end address.
            if (!PLCFile.GetDataFram(fileAddr, sec.FileAddr + sec.SecLen, out frame))
            {
                return false;
            }
            fileAddr += (uint)frame.Length;
            return true;
        }

        private static byte[] BeginPayload(Firmware firmware)
        {
            // Layout: 9 info bytes, a 4-byte section count, then MemAddr and SecLen (4 bytes each)
            // per section. Two sections give 9 + 4 + 16 = 29 bytes.
            var stream = new MemoryStream();
            var info = firmware.Info;
            var infoBytes = new[] { info.ModelLowestVerNo, info.ModelHighestVerNo, info.SeriesLowestVerNo, info.SeriesHighestVerNo, info.PLCLowestVerNo, info.PLCHighestVerNo, info.PLCType, info.PLCSeries, info.PLCModel };
            stream.Write(infoBytes, 0, infoBytes.Length);
            stream.Write(BitConverter.GetBytes(firmware.Sections.Count), 0, 4);
            foreach (SecInfo_Basic sec in firmware.Sections)
            {
                stream.Write(BitConverter.GetBytes(sec.MemAddr), 0, 4);
                stream.Write(BitConverter.GetBytes(sec.SecLen), 0, 4);
            }
            return stream.ToArray();
        }

        private UpdateErr Request(byte cmd, byte[] payload)
        {
            // Checked before every frame, so a stop takes effect at the next frame even when no
            // reply is pending.
            if (_stop)
            {
                return UpdateErr.Stopped;
            }
            BootLink link = _link;
            // A local copy, because StopUpdate may null and dispose _link at the same moment.
            byte[] reply = link == null ? null : link.Request(cmd, payload, FrameTimeoutMs);
            if (reply == null)
            {
                // A missing reply after a stop counts as Stopped, not NoResponse, because the link
                // was closed on purpose.
                return _stop ? UpdateErr.Stopped : UpdateErr.NoResponse;
            }
            // The first reply byte is the status.
            if (reply[0] != BootProtocol.StatusOk)
            {
                return cmd == BootProtocol.End ? UpdateErr.CheckFail : UpdateErr.DeviceRefused;
            }
            return UpdateErr.Success;
        }
    }
}
