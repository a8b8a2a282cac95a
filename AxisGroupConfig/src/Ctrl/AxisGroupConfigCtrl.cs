/*
 * Moves axis-group parameter settings between the controller and the UI and save structures, using
 * static helpers only. Download, Upload and CheckAxisGroupConfigData pass straight through to
 * setConfigData, getConfigData and checkAxisGroupConfigData. CreateSaveDataFromConfig builds a
 * ModuleSaveData from three sources: per-axis resolution and control-mode reads, the register
 * names of each configured item, and per-group register values read by severAxisSum.
 * CreateConfigDataFromOldVer turns the older per-axis register lists into an AxisGroupConfigInfo.
 * FixAxisVar reads variable names through PLCCtrl and writes them into each axis's axisName.
 * Failures show a message box and return null, false or -1 instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AxisKernel;
using AxisConfigController.AxisCfg;
using DataSystem;
using DataSystem.ModuleConfigData;
using Support;
using System.Diagnostics;
using AxisGroupConfig.AxisCfg;
using AxisConfigController.Comm;
using AxisDefine;
using DataSystem.ModuleConfigData.AxisGroupConfig;
using AxisConfigController.BaseDataTypes;

namespace AxisGroupConfig.Ctrl
{
	public partial class AxisGroupConfigCtrl
	{
		internal static AxisConfigController.BaseDataTypes.BaseDataTypes BaseData = new AxisConfigController.BaseDataTypes.BaseDataTypes();
		internal static DefineDelegate.Action AxisAction;
		internal static readonly string LookupStringA = "";
		internal static readonly string LookupStringB = "";

		private static readonly Dictionary<int, bool> keyValuePair = new Dictionary<int, bool>
		{
			{ 0xBC32, true },
			{ 0xBC36, true },
			{ 0xBC3A, true },
			{ 0xBC3E, true },
			{ 0xBC42, true },
			{ 0xBC46, true },
			{ 0xBC4A, true },
			{ 0xBC4E, true },
			{ 0xBC52, true },
			{ 0xBC60, true },
			{ 0xBC64, true },
			{ 0xBC8C, true }
		};

		#region 静态方法

		/// <summary>
		/// 下载軸グループパラメタ設定
		/// </summary>
		/// <returns></returns>
		public static bool Download(AxisGroupConfigInfo axisGroupConfig, out string errMsg)
		{
			return setConfigData(axisGroupConfig, out errMsg);
		}

		/// <summary>
		/// 检验轴组参数数据
		/// </summary>
		public static bool CheckAxisGroupConfigData(AxisGroupConfigInfo axisGroupConfig, bool isDownload, out string errMsg,
			ModelVersionInfo.ModelInfoID modelId = default(ModelVersionInfo.ModelInfoID)
			, bool useDefaultModel = true)
		{
			// modelId and useDefaultModel are passed through unchanged, so callers that omit them
			// get the default model ID with useDefaultModel set to true.
			return checkAxisGroupConfigData(axisGroupConfig, isDownload, out errMsg, modelId, useDefaultModel);
		}

		/// <summary>
		/// 上传軸グループパラメタ設定
		/// </summary>
		/// <returns></returns>
		public static bool Upload(out AxisGroupConfigInfo axisGroupConfig, out string errMsg)
		{
			return getConfigData(out axisGroupConfig, out errMsg);
		}

		/// <summary>
		/// 保存用のデータを生成する
		/// </summary>
		/// <returns></returns>
		public static ModuleSaveData CreateSaveDataFromConfig(AxisGroupConfigInfo groupConfig)
		{
			var saveData = new ModuleSaveData();

			//軸分解能情報の保存
			double loadParam = 0;
			double motorParam = 0;
			uint connectAxisTypeInfo = 0;
			uint connectAxisTypeOutput = 0;
			// Axis numbers given to the resolution and control-mode lookups are 1-based, so loop
			// index i reads axis i+1. Each resolution entry is four doubles in a fixed order:
			// load, motor, connect type info, connect type output. The two uint values are widened
			// to double. Any failed read discards the partly built saveData and returns null.
			for (int i = 0; i < groupConfig.axisTotal; i++)
			{
				if (!AxisResolutionInfo.GetResolutionInfoAll((uint)(i + 1), out loadParam, out motorParam, out connectAxisTypeInfo, out connectAxisTypeOutput))
				{
					MessageBox.Show(Resources.SystemInternalErrorMessage);
					return null;
				}
				saveData.resolutionList.Add(new double[] { loadParam, motorParam, connectAxisTypeInfo, connectAxisTypeOutput });

				//制御モード
				saveData.ctrlMode.Add(AxisGroupResolutionInfo.GetCtrlModeInfo((uint)(i + 1)));
			}

			//軸グループパラメタ
			foreach (var config in groupConfig.configWithAxisConfig)
			{
				foreach (var item in config)
				{
					List<string> axisRegList;
					// For ControlModeChange only the register name at index 1 is kept, so such an
					// item needs at least two register entries. Every other type keeps all its
					// register names in list order.
					switch (item.type)
					{
						case ConfigFunc.ControlModeChange:
							axisRegList = new List<string> { item.regDataList[1].regName };
							break;

						default:
							axisRegList = (from regData in item.regDataList
										   select regData.regName).ToList();
							break;
					}

					// Items are keyed by name, and only the first occurrence across all axes is
					// stored. Later items with the same name are ignored instead of raising a
					// duplicate-key error.
					if (!saveData.axisGroupParam.ContainsKey(item.name))
					{
						saveData.axisGroupParam.Add(item.name, axisRegList);
					}
				}
			}

			//保存グループメンバー数
			if (!ConfigDataController.GetAxisGroupNum(out int axisNum))
			{
				MessageBox.Show(Resources.SystemInternalErrorMessage);
				return null;
			}
			// The group count read first selects which list of member register codes is returned.
			if (!AxisGroupInfo.GetGroupAxisNum((uint)axisNum, out List<uint> axisGroupInfoList))
			{
				MessageBox.Show(Resources.SystemInternalErrorMessage);
				return null;
			}
			foreach (var regCode in axisGroupInfoList)
			{
				ConfigFunc? confId = null;
				// Only these seven register codes are saved. Any other code leaves confId null and
				// is skipped.
				switch (regCode)
				{
					case 0x0020:
						//接続軸数
						confId = ConfigFunc.ConnectedAxisNumber;
						break;
					case 0x0024:
						//グループ軸名
						confId = ConfigFunc.GroupAxisName;
						break;
					case 0x0028:
						//軸オフセット
						confId = ConfigFunc.ShaftOffset;
						break;
					case 0x0030:
						//位置偏差オーバ許容量
						confId = ConfigFunc.PositionDeviationExceededAllowance;
						break;
					case 0x0034:
						//ディレイ時間
						confId = ConfigFunc.DelayTime;
						break;
					case 0x0040:
						//グループ軸成分比配置数
						confId = ConfigFunc.GroupAxisComponetRatioDeployment;
						break;
					case 0x0042:
						//グループ軸成分比
						confId = ConfigFunc.GroupAxisComponetRatio;
						break;
				}
				if (confId == null)
				{
					continue;
				}
				// Each matching code triggers its own pass, and the full register list is passed
				// along so the helper can size its loops from its count.
				severAxisSum((ConfigFunc)confId, axisGroupInfoList, groupConfig, ref saveData);
			}


			return saveData;
		}

		/// <summary>
		/// 存储的ｊson文件数据更新到UI端
		/// </summary>
		public static AxisGroupConfigInfo CreateConfigDataFromSave(ModuleSaveData saveData)
		{
			var groupConfig = new AxisGroupConfigInfo(true);

			return groupConfig;
		}

		/// <summary>
		/// 将原有的二维数据[一级分组（所有轴）][二级分组（一个轴的参数）]，解析为新的轴组数据格式
		/// </summary>
		/// <returns></returns>
		public static AxisGroupConfigInfo CreateConfigDataFromOldVer(List<List<ConfigRegData>> configList, AxisSaveData saveData)
		{
			// One outer list holds the registers of one axis, so the number of outer lists becomes
			// axisTotal.
			var groupConfig = new AxisGroupConfigInfo(false);
			groupConfig.axisTotal = configList.Count;

			foreach (var axisRegList in configList)
			{
				var singleConfig = new SingleAxisGroupConfigInfo(true);
				singleConfig.axisInfo = new AxisInfo();

				// ファイルから読み込んだデータのみ設定可能
				singleConfig.axisInfo.initMode = (MELVIRIX.AxisInfoTypes.InitializeMode)saveData.initialMode;
				singleConfig.axisInfo.loadInertiaChoice = (MELVIRIX.AxisInfoTypes.LoadInertiaRationCalculationChoices)saveData.inertia_choice;
				singleConfig.axisInfo.strokeInfo = (MELVIRIX.AxisInfoTypes.StrokeInfo)saveData.strokeInfo;

				foreach (var funcConfig in axisRegList)
				{
					// Each matching entry's data is converted with Convert.ToInt32 and cast to its
					// enum, so non-numeric data throws. Types not listed here keep whatever
					// SingleAxisGroupConfigInfo(true) set.
					switch (funcConfig.type)
					{
						case ConfigFunc.ConnectAxisDecideMethod:
							singleConfig.connectAxisDecideMethod = (MELVIRIX.AxisInfoTypes.CyclicSettingMethod)System.Convert.ToInt32(funcConfig.data);
							break;

						case ConfigFunc.AxisStopOptionCoast:
							singleConfig.axisStopOptionCoast = (MELVIRIX.AxisInfoTypes.AxisStopOptionWhenCoast)System.Convert.ToInt32(funcConfig.data);
							break;

						case ConfigFunc.AxisStopOptionStopCommand:
							singleConfig.axisStopOptionStopCommand = (MELVIRIX.AxisInfoTypes.AxiStopOptionWhenStopCommand)System.Convert.ToInt32(funcConfig.data);
							break;

						case ConfigFunc.StopMethodAtForcedStop:
							singleConfig.stopMethodAtForcedStop = (MELVIRIX.AxisInfoTypes.StopMethodAtForcedStop)System.Convert.ToInt32(funcConfig.data);
							break;

						case ConfigFunc.StopMethodAtEmg:
							singleConfig.stopMethodAtEmg = (MELVIRIX.AxisInfoTypes.StopMethodAtEmg)System.Convert.ToInt32(funcConfig.data);
							break;

						case ConfigFunc.StopMethodAtAlm:
							singleConfig.stopMethodAtAlm = (MELVIRIX.AxisInfoTypes.StopMethodAtAlm)System.Convert.ToInt32(funcConfig.data);
							break;
					}
				}

				// These four lists grow together, one element per axis, so the same index refers
				// to the same axis in each of them.
				groupConfig.configWithAxisConfig.Add(axisRegList);
				groupConfig.isDataInit.Add(false);
				groupConfig.setData.Add(singleConfig);
				groupConfig.originalSetData.Add(CopyHelper.DeepClone(singleConfig));
			}

			return groupConfig;
		}

		#endregion

		#region 修正設定データ

		/// <summary>
		/// 補正値設定データ修正
		/// </summary>
		public static void FixAxisVar(AxisGroupConfigInfo groupConfig)
		{
			// When the name read fails, the error is only traced and the existing axis names are
			// left as they were.
			List<string> VarNames;
			int err;

			//　指令位置補正データ取得
			err = GetAxisGroupVarNames(groupConfig, out VarNames);
			if (err == 0)
			{
				FixAxisVar(VarNames, groupConfig);
				return;
			}
			else
			{
				Trace.WriteLine(string.Format("変数取得失敗!!!　err = {0}", err));
				return;
			}
		}

		/// <summary>
		/// Names is indexed by setData position, so it needs at least setData.Count entries. Slots
		/// the reader never filled stay null and are written as null names.
		/// </summary>
		public static void FixAxisVar(List<string> Names, AxisGroupConfigInfo groupConfig)
		{
			for (int i = 0; i < groupConfig.setData.Count; i++)
			{
				groupConfig.setData[i].axisInfo.axisName = Names[i];
			}
		}

		#endregion

		#region 内部処理

		/// <summary>
		/// For each axis config, only the first entry whose type equals confId is used. Its value
		/// types decide the loop sizes: axis-type values set the inner count and pointer-type
		/// values set the outer count, both to axisList.Count. If either stays 0, nothing is read.
		/// Each read uses axis list+1 and register no plus the numeric value of confId. Example:
		/// with 3 codes in axisList and both kinds present, there are 9 reads, and keys "1" to "3"
		/// receive 3 values each. A failed read stops the method, and values added before it are
		/// kept.
		/// </summary>
		private static void severAxisSum(ConfigFunc confId, List<uint> axisList, AxisGroupConfigInfo groupConfig, ref ModuleSaveData saveData)
		{
			foreach (var config in groupConfig.configWithAxisConfig)
			{
				var filterList = (from regData in config
								  where regData.type == confId
								  select regData).ToList();
				if (filterList.Count == 0)
				{
					continue;
				}

				var configFunc = filterList[0];

				var maxNo = 0;
				var maxPointer = 0;
				for (int i = 0; i < configFunc.cfgValueType.Count; i++)
				{
					switch (configFunc.cfgValueType[i])
					{
						case CfgValueType.Axis:
						case CfgValueType.AxisAndD:
						case CfgValueType.AxisWithoutAlarm:
							maxNo = axisList.Count;
							break;

						case CfgValueType.AxisDigConstantVariable:
						case CfgValueType.GroupConstantAxisVariable:
							maxPointer = axisList.Count;
							break;
					}
				}

				for(var list = 0; list < maxPointer; list ++)
				{
					for (var no = 0; no < maxNo; no++)
					{
						if (!AxisData.AxisDataRead((uint)list + 1,
							(uint)no + (uint)confId, out int tmpData, out _))
						{
							MessageBox.Show(Resources.SystemInternalErrorMessage);
							return;
						}
						saveData.axisGroupChangeParam[(list + 1).ToString()].Add(tmpData.ToString());
					}
				}
			}
		}

		#region 共通関数

		/// <summary>
		/// This delegate matches TryCheckControl's signature, so the method can be re-invoked
		/// through Control.Invoke on the control's own thread.
		/// </summary>
		private delegate bool ControlInvoker(Control control, DefineDelegate.FuncOut<object, bool, string, bool> func, bool isUpDownLoad, out string errMsg);

		/// <summary>
		/// 処理コントロール実行
		/// </summary>
		internal static bool TryCheckControl(Control control, DefineDelegate.FuncOut<object, bool, string, bool> func, bool isUpDownLoad, out string errMsg)
		{
			errMsg = null;
			if (control.InvokeRequired)
			{
				// Control.Invoke passes the arguments as an array, and the out parameter's value
				// is written back into that array's last slot. That is why errMsg is read from
				// inputs[3] after the call.
				object[] inputs = new object[] { control, func, isUpDownLoad, null };
				bool result = (bool)control.Invoke(new ControlInvoker(TryCheckControl), inputs);
				errMsg = (string)inputs[3];
				return result;
			}
			else
			{
				return func(control, isUpDownLoad, out errMsg);
			}
		}

		#endregion

		#region　ファイル操作処理

		public static int GetAxisGroupVarNames(AxisGroupConfigInfo data, out List<string> VarNames)
		{
			// Picks every entry, across all axes, whose configValue is the variable-name marker.
			// VarNames is pre-filled with axisTotal nulls so the reader can assign names by axis
			// index.
			var configWithAxisConfig = from c in data.configWithAxisConfig from obj in c where obj.configValue == "CFG_VALUE_WITH_VARIABLE_NAME" select obj;
			VarNames = new List<string>(new string[data.axisTotal]);

			foreach (var obj in configWithAxisConfig)
			{
				// regName is parsed with uint.Parse, so a non-numeric name throws. The first
				// failed read returns -1; otherwise the result is 0.
				if (!GetAxisGroupVarName(data, (uint)data.axisTotal, uint.Parse(obj.regName), obj, VarNames))
				{
					return -1;
				}
			}
			return 0;
		}

		private static bool GetAxisGroupVarName(AxisGroupConfigInfo data, uint axisNum, uint onceAxisNum, ConfigRegData obj, List<string> VarNames)
		{
			bool rd_err = false;
			string errMsg;
			string varName;

			// Loops over axes 1 to axisNum. For GroupAxisBias, onceAxisNum controls two things.
			// The suffix has two digits below 100 and three digits otherwise. When onceAxisNum is
			// between 1 and 399, the offset is (axis-1)*onceAxisNum, and otherwise it is 0.
			// Example: onceAxisNum 16 and axis 3 give offset 32 and the name
			// "M-AXES_GRP_DATA32.GRP_AXIS_NAME03". Types not handled here leave the slot
			// unchanged.
			for (uint axis = 1; axis < axisNum + 1; axis++)
			{
				switch (obj.type)
				{
					case ConfigFunc.GroupAxisBias:
						int offset = 0;
						string Axis;
						if (onceAxisNum < 100)
						{
							Axis = axis.ToString("00");
						}
						else
						{
							Axis = axis.ToString("000");
						}
						if ((onceAxisNum > 0) && (onceAxisNum < 400))
						{
							offset = (int)((axis - 1) * onceAxisNum);
						}
						else
						{
							offset = 0;
						}
						if (!PLCCtrl.GetIns().ReadVar("M-AXES_GRP_DATA" + offset + ".GRP_AXIS_NAME" + Axis, out varName, out errMsg))
						{
							Trace.WriteLine(string.Format("AxesGroupData.GRP_AXIS_NAME{0}:　取得失敗!!!　err = {1}", Axis, errMsg));
							MessageBox.Show("変数取得失敗!!!");
							rd_err = true;
						}
						else
						{
							VarNames[(int)axis - 1] = varName;
						}
						break;

					case ConfigFunc.CmdPositionOffset:
						// The name passed here contains "AxesCommonData.", so getVarIndex always
						// adds a bracket suffix when its lookup succeeds.
						string index = getVarIndex(axis, (uint)data.axisTotal, (uint)data.axisTotal, "AxesCommonData.CMD_POS_OFFSET");
						if (!PLCCtrl.GetIns().ReadVar("CMD_POS_OFFSET" + index, out varName, out errMsg))
						{
							Trace.WriteLine(string.Format("AxesCommonData.CMD_POS_OFFSET{0}:　取得失敗!!!　err = {1}", index, errMsg));
							MessageBox.Show("変数取得失敗!!!");
							rd_err = true;
						}
						else
						{
							VarNames[(int)axis - 1] = varName;
						}
						break;

					case ConfigFunc.FeedbackPositionOffset:
						// Unlike the other two cases, the suffix here is the zero-based axis
						// number, and the name read back gets "#" appended.
						if (!PLCCtrl.GetIns().ReadVar(".AxesGroupData.FB_POS_OFFSET" + (axis - 1), out varName, out errMsg))
						{
							Trace.WriteLine(string.Format("AxesGroupData.FB_POS_OFFSET{0} : 取得失敗!!!　err = {1}", axis - 1, errMsg));
							MessageBox.Show("変数取得失敗!!!");
							rd_err = true;
						}
						else
						{
							VarNames[(int)axis - 1] = varName + "#";
						}
						break;
				}
				// A failed read stops the loop at once. Axes already filled keep their names, and
				// the caller receives false.
				if (rd_err == true)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 変数名に軸数の接尾語を獲得
		/// </summary>
		private static string getVarIndex(uint axis, uint onceAxisNum, uint loopAxisNum, string Name)
		{
			// Returns an empty suffix when the index lookup fails, after showing the message. A
			// bracket is added only when loopAxisNum is above 1 or Name contains "AxesCommonData."
			// (case ignored). It holds the member number when onceAxisNum is below 100 and the
			// axis number otherwise. Example: axis 5, onceAxisNum 8 and member 2 give "[2]".
			string varName = "";

			if (!AxisGroupIndex.GetAxisGroupIndex(axis, out string xml, out uint no, out uint member))
			{
				MessageBox.Show(Resources.SystemInternalErrorMessage);
				return varName;
			}

			if ((loopAxisNum > 1) || (Name.IndexOf("AxesCommonData.", System.StringComparison.OrdinalIgnoreCase) >= 0))
			{
				if (onceAxisNum < 100)
				{
					varName += "[" + member + "]";
				}
				else
				{
					varName += "[" + axis + "]";
				}
			}
			return varName;
		}

		/// <summary>
		/// データソート
		/// </summary>
		/// <param name="config"></param>
		/// <returns></returns>
		private static List<ConfigRegData> SortRegData(List<ConfigRegData> config, bool input)
		{
			//制御モード切り替え処理は最後に
			if (input)
			{
				// With input set, ControlModeChange entries are moved after all other entries. All
				// other pairs compare equal, and List.Sort does not keep the order of entries that
				// compare equal.
				config.Sort(
					(configRegData1, configRegData2) =>
					{
						if (configRegData1.type == ConfigFunc.ControlModeChange &&
							configRegData2.type != ConfigFunc.ControlModeChange)
						{
							return 1;
						}
						if (configRegData1.type != ConfigFunc.ControlModeChange &&
							configRegData2.type == ConfigFunc.ControlModeChange)
						{
							return -1;
						}
						return 0;
					}
				);
			}
			else
			{
				// Otherwise entries are ordered by the numeric value of type. Ties are broken by
				// the difference of the first cfgValueType, so every entry with a tying type needs
				// a non-empty cfgValueType. The list is sorted in place and that same list is
				// returned.
				config.Sort((a, b) => (int)a.type < (int)b.type ? -1 : (a.type == b.type ? (int)(a.cfgValueType[0] - b.cfgValueType[0]) : 1));
			}
			return config;
		}

		#endregion

		/// <summary>
		/// Tag records whether the control is being filled for upload or download, or for
		/// validation. The radio-button and text-box helpers below make the same two-way choice
		/// with their own constants.
		/// </summary>
		private static void SetComboBoxTag(ComboBox target, bool isUpDownLoad)
		{
			if (isUpDownLoad)
			{
				target.Tag = AxisConfigController.Constant.LISTCONTROL_UPDOWNLOAD;
			}
			else
			{
				target.Tag = AxisConfigController.Constant.LISTCONTROL_VALIDATING;
			}
		}

		private static void SetRadioButtonTag(RadioButton target, bool isUpDownLoad)
		{
			if (isUpDownLoad)
			{
				target.Tag = AxisConfigController.Constant.RADIOBUTTON_UPDOWNLOAD;
			}
			else
			{
				target.Tag = AxisConfigController.Constant.RADIOBUTTON_VALIDATING;
			}
		}

		private static void SetTextBoxTag(TextBox target, bool isUpDownLoad)
		{
			if (isUpDownLoad)
			{
				target.Tag = AxisConfigController.Constant.TEXTBOX_UPDOWNLOAD;
			}
			else
			{
				target.Tag = AxisConfigController.Constant.TEXTBOX_VALIDATING;
			}
		}

		#endregion
	}
}
