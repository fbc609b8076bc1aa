/*
 * Static helpers: a string replace that does not rescan inserted text, a lookup of the default
 * mail client's executable path in the registry, and a recursive directory copy. The mail lookup
 * picks one of two registry routes by OS major version, and both routes parse the stored command
 * line into an executable path the same way, returning "" on any failure.
 */
using System;
using System.Linq;

namespace VelleZo
{
	public class BritetorFunc
	{
		public static string Replace(string str, string from, string to)
		{
			// Each search resumes after the inserted text, so matches inside it are skipped; e.g.
			// Replace("aaa", "a", "aa") gives "aaaaaa".
			for (int i = str.IndexOf(from); i != -1; i = str.IndexOf(from, i + to.Length))
			{
				str = str.Substring(0, i) + to + str.Substring(i + from.Length);
			}

			return str;
		}

		public static string GetDefaultMailerExePath()
		{
			//vistaかどうか
			bool flg_vista = true;
			// Major version 6 or higher takes the per-user Clients\mail route; older versions read
			// the mailto command from HKEY_CLASSES_ROOT.
			if (System.Environment.OSVersion.Version.Major < 6) flg_vista = false;

			if (flg_vista) return _GetMailerPath_vista();
			else return _GetMailerPath();
		}

		//vista用デフォルトメールクライアント
		private static string _GetMailerPath_vista()
		{
			string strMailerExePath = "";

			//デフォルトメールクライアントを、ＨＫＣＵ→ＨＫＬＭ　の順に検索 
			Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SoftWare\\Clients\\mail");
			if (rkey != null)
			{
				// The default value names the client, which is then looked up under
				// HKEY_LOCAL_MACHINE; a missing key or empty name yields "".
				string strMailerKey = (string)rkey.GetValue(string.Empty);
				rkey.Close();

				//登録されていなかったら
				if (strMailerKey == null) return strMailerExePath;

				//登録されているメールクライアントを、HKLMから探す
				strMailerKey = strMailerKey.Trim();
				if (strMailerKey.Length == 0) return strMailerExePath;
				rkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Clients\\mail\\" + strMailerKey + "\\shell\\open\\command");
				if (rkey != null)
				{
					strMailerKey = (string)rkey.GetValue(string.Empty);
					rkey.Close();
					if (strMailerKey == null) return strMailerExePath;

					strMailerKey = strMailerKey.Trim();
					if (strMailerKey.Length == 0) return strMailerExePath;

					// A quoted command yields the text inside the first pair of quotes, e.g.
					// "C:\App\mail.exe" /x gives C:\App\mail.exe, and an unclosed quote yields "".
					// Otherwise the text up to the first space is taken, or the whole string if
					// there is none.
					if (strMailerKey[0] == '"')
					{	//ダブルクォート("")で囲われている場合は値を取り出す
						int p = strMailerKey.IndexOf('"', 1);
						if (p != -1)
						{
							strMailerExePath = strMailerKey.Substring(1, p - 1);
						}
					}
					else
					{	//ダブルクォートがない場合はスペースまで
						int p = strMailerKey.IndexOf(' ');
						if (p != -1)
						{
							strMailerExePath = strMailerKey.Substring(0, p);
						}
						else
						{
							strMailerExePath = strMailerKey;
						}
					}
				}
			}

			return strMailerExePath;
		}

		//vista以外
		private static string _GetMailerPath()
		{
			string strMailerExePath = "";

			Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("mailto\\shell\\open\\command");
			if (rkey != null)
			{
				string strMailerKey = (string)rkey.GetValue(string.Empty);
				rkey.Close();
				if (strMailerKey == null) return strMailerExePath;

				strMailerKey = strMailerKey.Trim();
				if (strMailerKey.Length == 0) return strMailerExePath;
				// Same quote-or-space parsing as the per-user route.
				if (strMailerKey[0] == '"')
				{	//ダブルクォート("")で囲われている場合は値を取り出す
					int p = strMailerKey.IndexOf('"', 1);
					if (p != -1)
					{
						strMailerExePath = strMailerKey.Substring(1, p - 1);
					}
				}
				else
				{	//ダブルクォートがない場合はスペースまで
					int p = strMailerKey.IndexOf(' ');
					if (p != -1)
					{
						strMailerExePath = strMailerKey.Substring(0, p);
					}
					else
					{
						strMailerExePath = strMailerKey;
					}
				}
			}

			return strMailerExePath;
		}

		public static void CopyDirectory(string sourceDirName, string destDirName)
		{
			if (!System.IO.Directory.Exists(destDirName))
			{
				System.IO.Directory.CreateDirectory(destDirName);
				// Attributes are copied only when the destination is newly created; an existing
				// folder keeps its own.
				System.IO.File.SetAttributes(destDirName, System.IO.File.GetAttributes(sourceDirName));
			}

			// A trailing separator is ensured so file and folder names can be appended directly.
			if (destDirName[destDirName.Length - 1] != System.IO.Path.DirectorySeparatorChar)
				destDirName = destDirName + System.IO.Path.DirectorySeparatorChar;

			string[] files = System.IO.Directory.GetFiles(sourceDirName);
			// Existing files of the same name are overwritten.
			foreach (string file in files)
				System.IO.File.Copy(file, destDirName + System.IO.Path.GetFileName(file), true);

			string[] dirs = System.IO.Directory.GetDirectories(sourceDirName);
			// Each subfolder recurses under its own name in the destination, so the whole tree is
			// copied.
			foreach (string dir in dirs)
				CopyDirectory(dir, destDirName + System.IO.Path.GetFileName(dir));
		}



	}
}
