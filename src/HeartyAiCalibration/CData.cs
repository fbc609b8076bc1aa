/*
 * Holds the calibration display and input settings as static fields that LoadOptionData fills from
 * a tab-separated option file, with defaults for missing keys. Other code reads the fields
 * directly, so they keep their initializers until a load has run. GetCalibrationImageFileName
 * draws from the image list that the load builds. UpdateLink records the executable's folder in a
 * file under HeartyAiFolder and, when that folder has changed, registers the .CalData file
 * association under the current user's registry classes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;
using VelleZo;

namespace HeartyAiCalibration
{
    class CData
    {


        #region Static Variables
		  //表示に関わる可変データ
		  public static int RoutateCount = 1;
        public static int MoveInterval = 2;	//ポイントの切り換えインターバル（秒）
        public static E_MoveKind MoveKind;	//ポイント移動種類
        public static int CalibrationPointSize = 50;
        public static bool UseGuideLine = true;

        public static E_InnerPoint InnerPoint = E_InnerPoint.Point9;
        public static E_EdgePoint EdgePoint = E_EdgePoint.none;

        //タイムアウト設定とバックスペース設定
        public static E_StarTiming StartTiming = E_StarTiming.after_10Second;
        public static int ClickNinsikiInterval;	//クリック認識時間
        public static int CalibrationCancelClickCount;
        public static int PositioningEndClickCount;

        /// <summary>
        /// Seconds to wait for user input, set from StartTiming: 10, 30, 60 or 120, 0 for click,
        /// and -1 when not waiting.
        /// </summary>
        public static int NextTick = 0;
        public static int StartTick = 0;

        //クリック権の使った画像ファイル名リスト
        private static List<string> UsedCaribrationImageFiles = new List<string>();	//選択リストを作ったときにワーク変数

        //シェルリンク通知
        [DllImport("shell32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern void SHChangeNotify(uint wEventId, uint uFlags, IntPtr dwItem1, IntPtr dwItem2);

        /// <summary>
        /// With no usable image files configured, this falls back to DefaultCalibrationImage.png
        /// next to the executable. Otherwise it picks an image by TickCount (sign bit cleared)
        /// modulo the list length.
        /// </summary>
        public static string GetCalibrationImageFileName()
        {
            string ret;
            ret = "";

            if (UsedCaribrationImageFiles.Count == 0)
            {
                // The list is empty until LoadOptionData finds at least one listed image, so
                // callers also get this path before any load; whether it exists is not checked.
                ret = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\DefaultCalibrationImage.png";
            }
            else
            {
                //クリック権行ったときだけ、何か取ってそれを表示する
                int n;
                // The mask keeps the index non-negative after TickCount wraps; e.g. a masked value
                // of 1234 with 3 files gives 1234 % 3 = 1, the second file.
                n = (System.Environment.TickCount & int.MaxValue) % UsedCaribrationImageFiles.Count;
                ret = UsedCaribrationImageFiles[n];
            }

            return ret;
        }

        public static string ImageFolder
        {
            get { return CData.HeartyAiFolder + "\\CalibrationImages"; }
        }

        //設定の読み込み
        public static void LoadOptionData(string fnm)
        {
            string fn = fnm;
            // An empty name selects the fixed default option file inside HeartyAiFolder.
            if (fnm == "")
            {
                fn = HeartyAiFolder + "\\通常起動用.calData";
            }


            COptionFile of = new COptionFile();
            // LoadFile swallows read errors, so a missing or unreadable file leaves the options
            // empty and every GetValue below returns its default.
            of.LoadFile(fn);


            // The list is rebuilt on every load, so images from an earlier option file do not
            // carry over.
            UsedCaribrationImageFiles.Clear();
            // The value is a comma-separated list of image names without folder or extension;
            // repeated commas are collapsed by StrToken.
            StrToken str = new StrToken(of.GetValue("UsedCalibrationImageFiles", ""));
            string key;

            key = str.GetNext(",");
            while (key != null)
            {
                string board_image_file_name;
                board_image_file_name = ImageFolder + "\\" + key + ".png";
                // Names whose .png is absent are dropped silently, e.g. "a,b" with only b.png
                // present leaves one file.
                if (File.Exists(board_image_file_name))
                {
                    UsedCaribrationImageFiles.Add(board_image_file_name);
                }

                key = str.GetNext(",");
            }

            // The flag is stored as an integer string; any non-zero number reads as true, and a
            // missing key gives false.
            UseGuideLine = of.GetValue("UseGuideLine", false);
            // Values other than 5, 9, 13 and 25 leave InnerPoint at whatever it held before, not
            // at the default.
            key = of.GetValue("InnerPoint", "9");
            if (key == "5")
            {
                InnerPoint = E_InnerPoint.Point5;
            }
            else if (key == "9")
            {
                InnerPoint = E_InnerPoint.Point9;
            }
            else if (key == "13")
            {
                InnerPoint = E_InnerPoint.Point13;
            }
            else if (key == "25")
            {
                InnerPoint = E_InnerPoint.Point25;
            }

            // Unrecognised codes likewise leave EdgePoint unchanged; the corner layout is matched
            // by the literal "coner".
            key = of.GetValue("EdgePoint", "no");
            if (key == "no")
            {
                EdgePoint = E_EdgePoint.none;
            }
            else if (key == "b3")
            {
                EdgePoint = E_EdgePoint.both3;
            }
            else if (key == "b5")
            {
                EdgePoint = E_EdgePoint.both5;
            }
            else if (key == "b7")
            {
                EdgePoint = E_EdgePoint.both7;
            }
            else if (key == "coner")
            {
                EdgePoint = E_EdgePoint.corner;
            }
            else if (key == "lr3")
            {
                EdgePoint = E_EdgePoint.LR3;
            }
            else if (key == "lr5")
            {
                EdgePoint = E_EdgePoint.LR5;
            }
            else if (key == "lr7")
            {
                EdgePoint = E_EdgePoint.LR7;
            }
            else if (key == "tb3")
            {
                EdgePoint = E_EdgePoint.TB3;
            }
            else if (key == "tb5")
            {
                EdgePoint = E_EdgePoint.TB5;
            }
            else if (key == "tb7")
            {
                EdgePoint = E_EdgePoint.TB7;
            }

            //ユーザーからの入力があるまでの待ち時間
            key = of.GetValue("StartTiming", "10s");
            // Unlike the two lists above, an unknown code here is not ignored: it falls to
            // not_wait with NextTick -1.
            if (key == "10s")
            {
                StartTiming = E_StarTiming.after_10Second;
                NextTick = 10;	//ticは秒表記
            }
            else if (key == "30s")
            {
                StartTiming = E_StarTiming.after_30Second;
                NextTick = 30;
            }
            else if (key == "1m")
            {
                StartTiming = E_StarTiming.after_1Minute;
                NextTick = 60;
            }
            else if (key == "2m")
            {
                StartTiming = E_StarTiming.after_2Minute;
                NextTick = 120;
            }
            else if (key == "click")
            {
                StartTiming = E_StarTiming.after_click;
                NextTick = 0;
            }
            else
            {
                StartTiming = E_StarTiming.not_wait;
                NextTick = -1;
            }

            //ボタンを認識するまでの時間
            ClickNinsikiInterval = of.GetValue("ClickNinsikiInterval", 10);
            // Clamped to 5..20, then rounded down to a multiple of 5, so only 5, 10, 15 or 20
            // remain; e.g. 13 becomes 10, 3 becomes 5 and 27 becomes 20. As with every integer
            // option here, a stored value that is not a number throws from GetValue instead of
            // using the default.
            if (ClickNinsikiInterval < 5) ClickNinsikiInterval = 5;
            if (ClickNinsikiInterval > 20) ClickNinsikiInterval = 20;
            ClickNinsikiInterval -= ClickNinsikiInterval % 5;

            //ポジショニング終了
            PositioningEndClickCount = of.GetValue("PositioningEndClickCount", 3);
            // Both click counts are clamped to 1..5; e.g. 0 becomes 1 and 9 becomes 5.
            if (PositioningEndClickCount < 1) PositioningEndClickCount = 1;
            if (PositioningEndClickCount > 5) PositioningEndClickCount = 5;

            //キャリブレーション中断
            CalibrationCancelClickCount = of.GetValue("CalibrationCancelClickCount", 3);
            if (CalibrationCancelClickCount < 1) CalibrationCancelClickCount = 1;
            if (CalibrationCancelClickCount > 5) CalibrationCancelClickCount = 5;

            //ポイントのサイズを読み込みます
            CalibrationPointSize = of.GetValue("CalibrationPointSize", 50);

            //移動間隔 ○秒ごとに移動
            MoveInterval = of.GetValue("MoveInterval", 2);

            //何周すればキャリブレーションを終了するか
            RoutateCount = of.GetValue("RoutateCount", 1);

            //移動の形を取得する
            int mk;
            // Point size, move interval and lap count above are taken as stored with no range
            // check. Codes 0, 1 and 2 map to zoom, rotate and both; any other number falls back to
            // zoom.
            mk = of.GetValue("MoveKind", 0);
            switch (mk)
            {
                case 0:
                    MoveKind = E_MoveKind.zoom;
                    break;
                case 1:
                    MoveKind = E_MoveKind.rotate;
                    break;
                case 2:
                    MoveKind = E_MoveKind.both;
                    break;
                default:
                    MoveKind = E_MoveKind.zoom;
                    break;
            }


        }

        /// <summary>
        /// Hearty Ai用共通ファイルを保存するフォルダを絶対パスで返します。
        /// </summary>
        public static string HeartyAiFolder
        {
            get
            {
                // Built on each access from the user's Personal (My Documents) folder; the folder
                // is not created here.
                string ret =
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) +
                    "\\HeartyAi";

                return ret;
            }
        }

        //パスを更新する
        public static void UpdateLink()
        {
            string pth;
            pth = "";
            // Holds one line: the executable folder recorded by the last registration.
            string tmp_fnm = HeartyAiFolder + "\\Calibration.Inf";
            bool reading = false;

            System.IO.StreamReader srd = null;
            try
            {
                // reading is set only after the reader opens, so the catch closes it only when it
                // exists; any read error leaves pth empty, which forces re-registration below.
                srd = new System.IO.StreamReader(tmp_fnm, System.Text.Encoding.GetEncoding(932));
                reading = true;

                if (srd.Peek() > -1)
                {
                    pth = srd.ReadLine();
                }

                srd.Close();

            }
            catch
            {
                if (reading)
                {
                    srd.Close();
                }
            }


            //現在のパス
            string p;
            p = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            // The early return means the registry is written only when no matching folder is on
            // record, e.g. on first run or after the program folder moves.
            if (p == pth) return;

            //シェルリンク拡張子を設定
            SetLinkExtension();


            pth = p;

            // File.Open with FileMode.Create does not create missing folders, so the HeartyAi
            // folder is made first.
            if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(tmp_fnm))) System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(tmp_fnm));


            // FileMode.Create truncates any earlier record; code page 932 matches how the file is
            // read above.
            System.IO.FileStream fs = System.IO.File.Open(tmp_fnm, System.IO.FileMode.Create);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.GetEncoding(932));

            sw.WriteLine(pth);

            sw.Close();
            fs.Close();
            fs.Dispose();


        }

        //関連付け
        unsafe private static void SetLinkExtension()
        {
            //拡張子名
            string cData_ext = ".CalData";

            //実行ファイル
            string app = "\"" +
                System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) +
                "\\HeartyAiCalibration.exe\" \"%1\"";

            //叩かれた時の名前
            string hit_name = "HeartyAiCaribration.CalData";
            //説明
            string hit_desc = "HeartyAiCalibration File";
            //動詞
            string open_verb = "open";
            //表示名
            string hit_disp_name = "MyApplicationで開く(&O)"; 
            //アイコンファイル名
            string iconFile = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) +
                "\\HeartyAiCalibrationOption.ico";


            // All keys go under HKEY_CURRENT_USER\Software\Classes, so the association applies to
            // the current user only.
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser;


            //拡張子に関連付け
            Microsoft.Win32.RegistryKey rkSub = rk.CreateSubKey("Software\\Classes\\" + cData_ext);
            // The extension key's default value names the ProgID key written next, which is how
            // the shell links .CalData files to the entries below.
            rkSub.SetValue("", hit_name);
            rkSub.Close();

            //叩かれる名前
            Microsoft.Win32.RegistryKey rkSub2 = rk.CreateSubKey("Software\\Classes\\" + hit_name);
            rkSub2.SetValue("", hit_desc);
            rkSub2.Close();
            //動詞の表示名
            Microsoft.Win32.RegistryKey rkSub22 = rk.CreateSubKey("Software\\Classes\\" + hit_name + "\\shell\\" + open_verb);
            rkSub22.SetValue("", hit_disp_name);
            rkSub22.Close();
            //実行ファイル
            Microsoft.Win32.RegistryKey rkSub3 = rk.CreateSubKey("Software\\Classes\\" + hit_name + "\\shell\\" + open_verb + "\\command");
            // The command quotes the executable path and passes the opened file as "%1", which the
            // shell replaces with that file's path.
            rkSub3.SetValue("", app);
            rkSub3.Close();
            //アイコンを設定
            Microsoft.Win32.RegistryKey rkSubi = rk.CreateSubKey("Software\\Classes\\" + hit_name + "\\DefaultIcon");
            rkSubi.SetValue("", iconFile);
            rkSubi.Close();


            // Sent only after every key is written, so the shell is notified once the association
            // is complete.
            SHChangeNotify(0x08000000, 0x1000, System.IntPtr.Zero, System.IntPtr.Zero);
        }


        #endregion

    }
}
