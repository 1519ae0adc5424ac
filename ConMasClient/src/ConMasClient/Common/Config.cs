/*
 * Keeps the client's settings in one lazily built instance that reads two XML ini files in turn:
 * first the shared file beside the executable, then the user's own file, which is loaded last and
 * wins. Inside the "Client" section, keys beginning with "__" fill a few typed private fields: two
 * cluster colors, the alignment threshold and two fonts. Every other key becomes a string record,
 * read and written through Get, GetTo, Put, Exists and Delete, with TypeDescriptor doing the
 * conversion. Save writes only to the user file. The other brushes are never loaded or saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Media;
using System.Windows;
using System.Text;

using LibConMas;
using LibConMas.Utility;
using System.Runtime.Serialization.Json;
using System.Xml.Linq;

namespace ConMasClient.Common
{
	/// <summary>
	/// アプリケーション共通設定
	/// </summary>
	public class Config
	{
		/// <summary>
		/// 設定ファイル名を返します
		/// </summary>
		private string StaticConfigFileName
		{
			get
			{
				// The shared file sits in the same folder as the running program.
				return Path.Combine(Path.GetDirectoryName(System.Environment.GetCommandLineArgs()[0]), "ConMasClient.ini.xml");
			}
		}
		private string ConfigFileName
		{
			get
			{
				// The user's file lives in the library's user config folder, and Save writes only
				// here.
				return Path.Combine(LibConMas.LibConMas.UserConfigDirectory, "ConMasClientForWindows.ini.xml");
			}
		}

		private static readonly string Section = typeof(Config).Name;

		static Config instance = null;

		/// <summary>
		/// Holds only keys that do not begin with "__"; values are stored as strings and converted
		/// when read.
		/// </summary>
		Dictionary<string, string> records = new Dictionary<string, string>();

		/// <summary>
		/// 文字列エンコーディング（デフォルトはUTF-8）
		/// </summary>
		Encoding encoding;

		/// <summary>
		/// These brushes are the built-in defaults. Of them, only the selected and standard cluster
		/// colors are read from or written to the files.
		/// </summary>
		private Brush selectedClusterColor = Brushes.Red;
		private Brush externalClusterColor = Brushes.Gray;	// グレー
		private Brush pinClusterColor = Brushes.Orange;	// オレンジ
		private Brush standardClusterColor = Brushes.Yellow;
		private Brush selectedPreClusterColor = Brushes.Green;
		private Brush selectedSecClusterColor = Brushes.Blue;
		private Brush selectedQrParentColor = Brushes.Pink;
		private Brush selectedQrParentEditColor = Brushes.HotPink;
		private Brush selectedQrParentSelectColor = Brushes.Red;
		private Brush selectedQrChildColor = Brushes.LightSkyBlue;
		private Brush selectedQrChildEditColor = Brushes.DeepSkyBlue;
		private Brush selectedQrChildSelectColor = Brushes.Blue;
		private Brush selectedDpmParentColor = Brushes.Pink;
		private Brush selectedDpmParentEditColor = Brushes.HotPink;
		private Brush selectedDpmParentSelectColor = Brushes.Red;
		private Brush selectedDpmChildColor = Brushes.LightSkyBlue;
		private Brush selectedDpmChildEditColor = Brushes.DeepSkyBlue;
		private Brush selectedDpmChildSelectColor = Brushes.Blue;
		private Brush selectedDeviceCodeSelectColor = Brushes.Blue;
		private Brush selectedDeviceCodeEditColor = Brushes.LightSkyBlue;
		private Brush selectedDeviceCodeOkColor = Brushes.Green;

		/// <summary>
		/// 自動整列幅（単位はインチ）（デフォルトは0.05インチ）
		/// </summary>
		private double autoAlignmentThreshold = 0.05;

		/// <summary>
		/// Fonts are stored as text through FontSetting.ToString and read back through FromString.
		/// </summary>
		FontSetting gridFont = new FontSetting() { Name = "Meiryo", Size = 12 };
		FontSetting textViewFont = new FontSetting() { Name = "Meiryo", Size = 14 };

		/// <summary>
		/// コンストラクタ
		/// </summary>
		Config()
		{
			encoding = Encoding.GetEncoding("UTF-8");
			this.SelectedClusterColor = Brushes.Red;
			this.StandardClusterColor = Brushes.Yellow;
			this.SelectedPreClusterColor = Brushes.Green;
			this.SelectedSecClusterColor = Brushes.Blue;

			Assembly asm = Assembly.GetExecutingAssembly();
			// The string takes the form "ConMas Designer/<assembly version>/" and is also copied
			// into the library.
			UserAgent = string.Format("ConMas Designer/{0}/", asm.GetName().Version);
			LibConMas.LibConMas.UserAgent = UserAgent;

			if (File.Exists(StaticConfigFileName))
			{
				var iniXml = new IniXml();
				iniXml.Load(StaticConfigFileName);
				// Loaded first, so any value here is replaced by the same key in the user file.
				Load(iniXml);
			}
			if (File.Exists(ConfigFileName))
			{
				var iniXml = new IniXml();
				iniXml.Load(ConfigFileName);
				// Load clears the records first, so when the user file exists it replaces the
				// shared file's records as a whole; records found only in the shared file are
				// lost.
				Load(iniXml);
			}
		}

		// インスタンス
		public static Config Instance
		{
			get
			{
				// The lock on the type lets only one thread build the instance and read the files.
				lock (typeof(Config))
				{
					if (instance == null)
					{
						instance = new Config();
					}
				}

				return instance;
			}
		}

		/// <summary>
		/// Errors are logged and swallowed, so the caller is never told whether the write worked.
		/// </summary>
		public void Save()
		{
			try
			{
				var iniXml = new IniXml();
				Save(iniXml);
				iniXml.Save(ConfigFileName);
			}
			catch (Exception exc)
			{
				Log.Exception(Section, exc);
			}
		}

		private static readonly string IniSection = "Client";

		private void Save(IniXml iniXml)
		{
			// 非公開フィールドを保存
			iniXml.Put(IniSection, "__SelectedClusterColor", selectedClusterColor);
			iniXml.Put(IniSection, "__StandardClusterColor", standardClusterColor);
			iniXml.Put(IniSection, "__AutoAlignmentThreshold", autoAlignmentThreshold);
			iniXml.Put(IniSection, "__GridFont", gridFont.ToString());
			iniXml.Put(IniSection, "__TextViewFont", textViewFont.ToString());
			// 公開プロパティを保存
			foreach (var e in records)
			{
				// Skips record keys beginning with "__", so a record can never overwrite a typed
				// field under the same name.
				if (!e.Key.StartsWith("__"))
				{
					iniXml.Put(IniSection, e.Key, e.Value);
				}
			}
		}

		private void Load(IniXml iniXml)
		{
			// The same variable is reused for both font strings.
			string s = "";
			// 非公開フィールドを読み込む
			iniXml.GetTo<Brush>(IniSection, "__SelectedClusterColor", ref selectedClusterColor);
			iniXml.GetTo<Brush>(IniSection, "__StandardClusterColor", ref standardClusterColor);
			iniXml.GetTo<double>(IniSection, "__AutoAlignmentThreshold", ref autoAlignmentThreshold);
			// The font is rebuilt from whatever text GetTo left in s.
			iniXml.GetTo<string>(IniSection, "__GridFont", ref s); gridFont.FromString(s);
			s = "";
			iniXml.GetTo<string>(IniSection, "__TextViewFont", ref s); textViewFont.FromString(s);
			// 公開プロパティを読み込む
			records.Clear();
			foreach (var p in iniXml.GetSectionRecords(IniSection))
			{
				if (!p.First.StartsWith("__"))
				{
					// Add throws if the section gives the same key twice.
					records.Add(p.First, p.Second);
				}
			}
		}

		/// <summary>
		/// 自動整列幅を取得・設定（単位はインチ）
		/// </summary>
		public double AutoAlignmentThreshold
		{
			get
			{
				return autoAlignmentThreshold;
			}
			set
			{
				// No range check is done; the value is kept and saved as given, in inches.
				autoAlignmentThreshold = value;
			}
		}

		/// <summary>
		/// 選択状態クラスタの色を取得・設定
		/// </summary>
		public Brush SelectedClusterColor
		{
			get
			{
				return selectedClusterColor;
			}
			// Save writes the new brush under "__SelectedClusterColor", so it survives a restart.
			set
			{
				selectedClusterColor = value;
			}
		}

		/// <summary>
		/// 標準クラスタの色を取得・設定
		/// </summary>
		public Brush StandardClusterColor
		{
			get
			{
				return standardClusterColor;
			}
			set
			{
				standardClusterColor = value;
			}
		}

		/// <summary>
		/// うんてん支援AR(外字)クラスタの色を取得・設定
		/// </summary>
		public Brush ExternalClusterColor
		{
			get
			{
				return externalClusterColor;
			}
			// Kept in memory only: neither Load nor Save touches this brush, so it goes back to
			// gray on the next start.
			set
			{
				externalClusterColor = value;
			}
		}

		/// <summary>
		/// うんてん支援AR(ピン)クラスタの色を取得・設定
		/// </summary>
		public Brush PinClusterColor
		{
			get
			{
				return pinClusterColor;
			}
			set
			{
				pinClusterColor = value;
			}
		}

		/// <summary>
		/// 選択状態ｘ－１クラスタの色を取得・設定
		/// </summary>
		public Brush SelectedPreClusterColor
		{
			get
			{
				return selectedPreClusterColor;
			}
			set
			{
				selectedPreClusterColor = value;
			}
		}

		/// <summary>
		/// 選択状態ｘ＋１クラスタの色を取得・設定
		/// </summary>
		public Brush SelectedSecClusterColor
		{
			get
			{
				return selectedSecClusterColor;
			}
			set
			{
				selectedSecClusterColor = value;
			}
		}

		/// <summary>
		/// ＱＲコード親クラスタの色を取得
		/// </summary>
		public Brush SelectedQrParentColor
		{
			get
			{
				return selectedQrParentColor;
			}
			set
			{
				selectedQrParentColor = value;
			}
		}

		/// <summary>
		/// ＱＲコード親クラスタ編集中の色を取得
		/// </summary>
		public Brush SelectedQrParentEditColor
		{
			get
			{
				return selectedQrParentEditColor;
			}
			set
			{
				selectedQrParentEditColor = value;
			}
		}

		/// <summary>
		/// ＱＲコード親クラスタ選択中の色を取得
		/// </summary>
		public Brush SelectedQrParentSelectColor
		{
			get
			{
				return selectedQrParentSelectColor;
			}
			set
			{
				selectedQrParentSelectColor = value;
			}
		}

		/// <summary>
		/// ＱＲコード子クラスタの色を取得
		/// </summary>
		public Brush SelectedQrChildColor
		{
			get
			{
				return selectedQrChildColor;
			}
			set
			{
				selectedQrChildColor = value;
			}
		}

		/// <summary>
		/// ＱＲコード子クラスタ編集中の色を取得
		/// </summary>
		public Brush SelectedQrChildEditColor
		{
			get
			{
				return selectedQrChildEditColor;
			}
			set
			{
				selectedQrChildEditColor = value;
			}
		}

		/// <summary>
		/// ＱＲコード子クラスタ選択中の色を取得
		/// </summary>
		public Brush SelectedQrChildSelectColor
		{
			get
			{
				return selectedQrChildSelectColor;
			}
			set
			{
				selectedQrChildSelectColor = value;
			}
		}

		/// <summary>
		/// ＤＰＭ親クラスタの色を取得
		/// </summary>
		public Brush SelectedDpmParentColor
		{
			get
			{
				return selectedDpmParentColor;
			}
			set
			{
				selectedDpmParentColor = value;
			}
		}

		/// <summary>
		/// ＤＰＭ親クラスタ編集中の色を取得
		/// </summary>
		public Brush SelectedDpmParentEditColor
		{
			get
			{
				return selectedDpmParentEditColor;
			}
			set
			{
				selectedDpmParentEditColor = value;
			}
		}

		/// <summary>
		/// ＤＰＭ親クラスタ選択中の色を取得
		/// </summary>
		public Brush SelectedDpmParentSelectColor
		{
			get
			{
				return selectedDpmParentSelectColor;
			}
			set
			{
				selectedDpmParentSelectColor = value;
			}
		}

		/// <summary>
		/// ＤＰＭ子クラスタの色を取得
		/// </summary>
		public Brush SelectedDpmChildColor
		{
			get
			{
				return selectedDpmChildColor;
			}
			set
			{
				selectedDpmChildColor = value;
			}
		}

		/// <summary>
		/// ＤＰＭ子クラスタ編集中の色を取得
		/// </summary>
		public Brush SelectedDpmChildEditColor
		{
			get
			{
				return selectedDpmChildEditColor;
			}
			set
			{
				selectedDpmChildEditColor = value;
			}
		}

		/// <summary>
		/// ＤＰＭ子クラスタ選択中の色を取得
		/// </summary>
		public Brush SelectedDpmChildSelectColor
		{
			get
			{
				return selectedDpmChildSelectColor;
			}
			set
			{
				selectedDpmChildSelectColor = value;
			}
		}

		/// <summary>
		/// デバイスコードクラスタ選択中の色を取得
		/// </summary>
		public Brush SelectedDeviceCodeSelectColor
		{
			get
			{
				return selectedDeviceCodeSelectColor;
			}
			set
			{
				selectedDeviceCodeSelectColor = value;
			}
		}

		/// <summary>
		/// デバイスコードクラスタ編集中の色を取得
		/// </summary>
		public Brush SelectedDeviceCodeEditColor
		{
			get
			{
				return selectedDeviceCodeEditColor;
			}
			set
			{
				selectedDeviceCodeEditColor = value;
			}
		}

		/// <summary>
		/// デバイスコードクラスタ完了時の色を取得
		/// </summary>
		public Brush SelectedDeviceCodeOkColor
		{
			get
			{
				return selectedDeviceCodeOkColor;
			}
			set
			{
				selectedDeviceCodeOkColor = value;
			}
		}

		/// <summary>
		/// 表示グリッドのフォント取得
		/// </summary>
		public FontSetting GridFont
		{
			get
			{
				return gridFont;
			}
			// Replaces the whole FontSetting; Save stores its ToString text under "__GridFont".
			set
			{
				gridFont = value;
			}
		}

		/// <summary>
		/// テキスト表示部のフォント取得
		/// </summary>
		public FontSetting TextViewFont
		{
			get
			{
				return textViewFont;
			}
			set
			{
				textViewFont = value;
			}
		}

		/// <summary>
		/// ユーザーエージェント文字列取得・設定
		/// </summary>
		public string UserAgent
		{
			// The constructor sets this and copies it into the library; setting it later does not
			// change the library's copy.
			get;
			set;
		}

		/// <summary>
		/// キーに対応する値を変換して取得する。
		/// </summary>
		/// <typeparam name="T">変換したい型</typeparam>
		/// <param name="key">キー</param>
		/// <param name="value">値</param>
		/// <returns>true=キーが存在する、false=キーが存在しない</returns>
		public bool GetTo<T>(string key, ref T value)
		{
			// A missing key returns false and leaves value unchanged. With a stored "12" and T as
			// int, value becomes 12. Text that cannot be converted throws.
			string s = "";
			if (records.TryGetValue(key, out s) == false)
			{
				return false;
			}
			var converter = TypeDescriptor.GetConverter(typeof(T));
			value = (T)converter.ConvertFromString(s);
			return true;
		}

		/// <summary>
		/// キーに対応する値を変換して取得する。
		/// </summary>
		/// <typeparam name="T">変換したい型</typeparam>
		/// <param name="key">キー</param>
		/// <param name="defaultValue">未登録の場合に返却する「既定値」</param>
		/// <returns>キーに対応する値</returns>
		public T Get<T>(string key, T defaultValue = default(T))
		{
			// Returns defaultValue only when the key is missing. A stored value that fails to
			// convert throws instead of falling back.
			string s = "";
			if (records.TryGetValue(key, out s) == false)
			{
				return defaultValue;
			}
			var converter = TypeDescriptor.GetConverter(typeof(T));
			return (T)converter.ConvertFromString(s);
		}

		/// <summary>
		/// キーと値に文字列化した値を変換して登録する。
		/// </summary>
		/// <typeparam name="T">文字列化したい型</typeparam>
		/// <param name="key">キー</param>
		/// <param name="value">値</param>
		public void Put<T>(string key, T value)
		{
			// Overwrites any existing value for the key. A key beginning with "__" is kept in
			// memory but is not written by Save.
			var converter = TypeDescriptor.GetConverter(typeof(T));
			var sValue = converter.ConvertToString(value);
			records[key] = sValue;
		}

		/// <summary>
		/// キーが存在するか
		/// </summary>
		/// <param name="key">キー</param>
		/// <returns>true=キーが存在する。false=キーが未登録。</returns>
		public bool Exists(string key)
		{
			return records.ContainsKey(key);
		}

		/// <summary>
		/// レコードを削除する。
		/// </summary>
		/// <param name="key">キー</param>
		/// <returns>true=キーが存在し削除を実行 false=キーが存在しない</returns>
		public bool Delete(string key)
		{
			// Removes the record from memory only; the file changes at the next Save.
			return records.Remove(key);
		}
	}
}
