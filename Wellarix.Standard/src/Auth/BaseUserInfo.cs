/*
 * Carries a user's id, password, display name, culture and extra keyed values in a serializable
 * object, and writes the id and name as XML. The Extends setter swaps in the caller's dictionary
 * instance rather than copying it.
 */
using System;
using System.Collections.Generic;
using System.Web.Security;
using System.Xml.Linq;

namespace Wellarix.Standard.Auth
{
  [Serializable]
  public class BaseUserInfo
  {
    private string _userId = string.Empty;
    private string _passWd = string.Empty;
		private string _userNm = string.Empty;
		private string _cultureName = string.Empty;
		private DateTime _lastLoginDate = DateTime.Now;

    private Dictionary<string, object> _extends = new Dictionary<string, object>();

    public BaseUserInfo()
    {
    }

    public string UserId
    {
      get { return _userId; }
      set { _userId = value; }
    }

    public string PassWd
    {
      get { return _passWd; }
      set { _passWd = value; }
    }

    public string UserName
    {
      get { return _userNm; }
      set { _userNm = value; }
    }

		public string CultureName
		{
			get { return _cultureName; }
			set { _cultureName = value; }
		}

		/// <summary>
		/// ko-KR 를 ko_KR 로 변경.
		/// </summary>
		public string CultureNameFlex
		{
			get
			{
				string Result;
				// Splits on hyphens, so "ko-KR" gives "ko_KR". Text with no hyphen, including
				// empty, comes back unchanged. Parts past the second are dropped, so "zh-Hant-TW"
				// gives "zh_HANT".
				string[] arrData = _cultureName.Split('-');

				if (arrData.Length < 2)
					Result = _cultureName;
				else
					Result = arrData[0] + "_" + arrData[1].ToUpper();
				return Result;
			}
		}

		public Dictionary<string, object> Extends
		{
			get { return _extends; }
			set { _extends = value; }
		}

		public virtual XElement ToXElement()
		{
			// Only the id and name are written. The password, culture and extension values stay
			// out of the XML.
			XElement ele = new XElement("userInfo");
			ele.Add(new XElement("userId", this.UserId));
			ele.Add(new XElement("userName", this.UserName));
			return ele;
	}
  }
}
