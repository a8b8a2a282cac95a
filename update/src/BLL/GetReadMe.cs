/*
 * Reads a version-history text file and splits it into per-version text blocks keyed by a version
 * string. The file path comes from GlobalVariable fields, and the text is split on "\r\n". A
 * private parser then walks the lines: a header line starts a new block, and every other non-blank
 * line is appended to the current block. The ref overload also records "<Tag>" values per version
 * into the caller's dictionary, while the string overload only reports whether parsing threw.
 */
using System;

using System.Collections.Generic;

using System.Linq;

using System.Text;

using System.Text.RegularExpressions;

using System.IO;

using Peltaro.Entity;

using Peltaro.Util;

using System.Windows.Forms;



namespace update.BLL
{
	/// <summary>
	/// 获取readme.txt的内容，
	/// </summary>
	public class GetReadMe
	{
		/// <summary>
		/// 读readme.txt文件内容
		/// </summary>
		/// <returns>返回读取的文本内容</returns>
		public Dictionary<string, string> GetReadMeTxt( ref Dictionary<string,string> tags)
		{
			string filePath = GlobalVariable.appPath + GlobalVariable.strBufferVersionInfo;

			bool isFileExist = FileHelper.ExistsFile(filePath);
			//没有更新日志
			if (!isFileExist)
			{
				// A missing file gives null rather than an empty dictionary, as do empty content
				// and any read or parse failure below.
				return null;
			}
			
			string readTxt = "";
			StreamReader sr = null;
			try
			{
				sr = new StreamReader(filePath);

				readTxt = sr.ReadToEnd();
				sr.Close();
				if (!string.IsNullOrEmpty(readTxt))
				{
					// Only "\r\n" separates lines, so text with bare "\n" breaks arrives as one
					// line and yields at most one block.
					return spiltReadMeTxt(readTxt.Split(new string[]{"\r\n"},StringSplitOptions.None), ref tags);
				}
				else
				{
					return null;
				}

			}
			catch
			{
				return null;
			}
			finally
			{
				if (sr != null)
				{
					sr.Close();
				}
			}



		}



		/// <summary>
		/// 解析readme.txt
		/// </summary>
		/// <param name="readContent">tag的顺序是按软件归属版本，从旧到新</param>
		/// <returns></returns>
		public bool GetReadMeTxt(string readContent)
		{
		
			try
			{
				//按软件归属版本，从旧到新
				if (!string.IsNullOrEmpty(readContent))
				{
					// The parsed dictionary is discarded; the result only says whether parsing
					// threw, and empty input counts as success.
					spiltReadMeTxt(readContent.Split(new string[] { "\r\n" }, StringSplitOptions.None));
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		private Dictionary<string, string> spiltReadMeTxt(string[] lines, ref Dictionary<string, string> tags)
		{
			Dictionary<string, string> tmpDic = new Dictionary<string, string>();

			StringBuilder strB = new StringBuilder("");
			bool isEditInfo = false;
			string currentVersion = "";

			string tempTag = "";
			try
			{
				//按软件归属版本，从旧到新
				foreach (string line in lines)
				{
					string tempLine = line.Trim();
					if (!string.IsNullOrEmpty(tempLine))
					{
						if (tempLine.Contains("<Tag>"))
						{
							// Example: "abc<Tag>X1" gives index 3, Substring(3) is "<Tag>X1", and
							// splitting on "<Tag>" yields "" and "X1", so the tag is "X1" and the
							// line becomes "abc".
							int index = tempLine.IndexOf("<Tag>");
							tempTag = tempLine.Substring(index).Split(new string[] { "<Tag>" }, StringSplitOptions.None)[1];
							tempLine = tempLine.Substring(0, index);
							// The looked-up name replaces the line, so the header tests below see
							// this value and not the raw text.
							tempLine = CommCall.GetInnerVersionName(tempLine);
							// A repeated version keeps its first tag.
							if (!tags.ContainsKey(tempLine))
							{
								tags.Add(tempLine, tempTag);
							}
						}
						// A header is exactly eight digits, or 14 or more characters accepted by
						// CommCall.isFilter; the line itself becomes the key.
						if ((tempLine.Length == 8 && Regex.IsMatch(tempLine, "^\\d{8}$")) || (tempLine.Length >= 14 && CommCall.isFilter(tempLine)))
						{
							// The buffer is only flushed and cleared once a header has been seen,
							// so non-blank lines before the first header stay in it and end up in
							// the first version's text.
							if (isEditInfo)
							{
								// A repeated version keeps its first block; the later block's text
								// is still cleared and dropped.
								if (!tmpDic.ContainsKey(currentVersion))
								{
									tmpDic.Add(currentVersion, strB.ToString());
								}
								strB.Remove(0, strB.Length);
							}
							currentVersion = tempLine;
							isEditInfo = true;
						}
						else if ((tempLine.Length == 10 && Regex.IsMatch(tempLine, "^\\d{4}[\\._-]\\d{2}[\\._-]\\d{2}$")) )
						{
							if (isEditInfo)
							{
								if (!tmpDic.ContainsKey(currentVersion))
								{
									tmpDic.Add(currentVersion, strB.ToString());
								}
								strB.Remove(0, strB.Length);
							}
							// Dotted, dashed or underscored forms are reduced to eight digits:
							// "1234-56-78" becomes "12345678", the same key as the plain form.
							currentVersion = tempLine.Substring(0, 4) + tempLine.Substring(5, 2) + tempLine.Substring(8, 2);
							isEditInfo = true;
						}
						else
						{
							strB.Append(tempLine);
							strB.Append("\r\n");
						}
					}



				}

				// Flushes the last block, which has no following header to trigger it.
				if (isEditInfo)
				{
					if (!tmpDic.ContainsKey(currentVersion))
					{
						tmpDic.Add(currentVersion, strB.ToString());
					}
					strB.Remove(0, strB.Length);
				}


				return tmpDic;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Uses the same header rules as the overload above, without tag handling and without its
		/// own catch, so exceptions reach the caller.
		/// </summary>
		private Dictionary<string, string> spiltReadMeTxt(string[] lines)
		{
			Dictionary<string, string> tmpDic = new Dictionary<string, string>();

			StringBuilder strB = new StringBuilder("");
			bool isEditInfo = false;
			string currentVersion = "";

			//按软件归属版本，从旧到新
			foreach (string line in lines)
			{
				string tempLine = line.Trim();
				if (!string.IsNullOrEmpty(tempLine))
				{

					if ((tempLine.Length == 8 && Regex.IsMatch(tempLine, "^\\d{8}$")) || (tempLine.Length >= 14 && CommCall.isFilter(tempLine)))
					{
						if (isEditInfo)
						{
							if (!tmpDic.ContainsKey(currentVersion))
							{
								tmpDic.Add(currentVersion, strB.ToString());
							}
							strB.Remove(0, strB.Length);
						}
						currentVersion = tempLine;
						isEditInfo = true;
					}
					else if ( (tempLine.Length == 10 &&Regex.IsMatch(tempLine, "^\\d{4}[\\._-]\\d{2}[\\._-]\\d{2}$")))
					{
						if (isEditInfo)
						{
							if (!tmpDic.ContainsKey(currentVersion))
							{
								tmpDic.Add(currentVersion, strB.ToString());
							}
							strB.Remove(0, strB.Length);
						}
						currentVersion = tempLine.Substring(0, 4) + tempLine.Substring(5, 2) + tempLine.Substring(8, 2);
						isEditInfo = true;
					}
					else
					{
						strB.Append(tempLine);
						strB.Append("\r\n");
					}
				}

			}

			if (isEditInfo)
			{
				if (!tmpDic.ContainsKey(currentVersion))
				{
					tmpDic.Add(currentVersion, strB.ToString());
				}
				strB.Remove(0, strB.Length);
			}


			return tmpDic;
		}
	}
}
