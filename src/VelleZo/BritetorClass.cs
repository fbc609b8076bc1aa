/*
 * Splits a string into tokens one call at a time, treating every character of the delimiter
 * argument as a separator and collapsing runs of separators. GetNext consumes m_str as it goes and
 * returns null once nothing is left; PreStr and NextStr report the separators around the last
 * token.
 */
namespace VelleZo
{
	public class StrToken
	{
		protected string m_str;
		protected string pre;
		protected string next;
		protected string next_pre;

		public string PreStr { get { return pre; } }
		public string NextStr { get { return next; } }

		public StrToken(string str)
		{
			m_str = str;
			next_pre = "";
		}

		/// <summary>
		/// e.g. "a,,b" with "," returns "a" (NextStr ","), then "b" (PreStr ","), then null; a
		/// leading separator gives an empty first token, as ",a" yields "" then "a", while a
		/// trailing one adds no token.
		/// </summary>
		public string GetNext(string kugiri)
		{
			int i, j;
			int len;
			int kugiri_len;
			string str;
			bool flg_break = false;


			len = m_str.Length;
			kugiri_len = kugiri.Length;
			pre = next_pre;
			next = "";

			//次の区切り文字を探す
			for (i = 0; i < len; i++)
			{
				for (j = 0; j < kugiri_len; j++)
				{
					if (m_str[i] == kugiri[j])
					{
						flg_break = true;
						next = kugiri[j].ToString();
						break;
					}
				}

				if (flg_break) break;
			}

			//区切り文字が見つかれば文字列を切る
			if (flg_break)
			{

				if (i == 0)
				{
					str = "";
					m_str = SetNextString(m_str, kugiri);
				}
				else
				{
					str = m_str.Substring(0, i);
					string tmp_str = m_str.Substring(i, len - i);
					m_str = SetNextString(tmp_str, kugiri);
				}
			}
			else
			{
				if (m_str == "")
				{
					str = null;
				}
				else
				{
					str = m_str;
					m_str = "";
				}
			}


			return str;

		}

		/// <summary>
		/// Skips leading separators and records the last one skipped in next_pre, which the
		/// following GetNext exposes as PreStr.
		/// </summary>
		protected string SetNextString( string str, string kugiri)
		{
			int i;
			int len;
			int kugiri_len;


			len = str.Length;
			kugiri_len = kugiri.Length;
			next_pre = "";

			for (i = 0; i < len; i++)
			{
				bool flg_break = false;

				for (int j = 0; j < kugiri_len; j++)
				{
					if (str[i] == kugiri[j])
					{
						flg_break = true;
						next_pre = kugiri[j].ToString();
						break;
					}
				}

				if (!flg_break) break;
			}

			return str.Substring(i, len - i);
		}

	}

	public class SpecialChara
	{	//半角文字が使えない変数に入る特殊文字を定数で定義
		public static char SingleQuote = '＇';
	}
}
