/*
 * Builds outgoing XML command messages as plain strings. Message_settings_Str wraps a key and a
 * value in a data element and picks a type name from indx. SendxmlBuildIn then adds fixed src and
 * uid fields, the current date and time, and the P_type and ch fields inside a msg root.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
//---公用函式--------------------------
using Form_DatePicker;using System.Reflection;
//---公用函式--------------------------
namespace Energe_Demand_PC_Software
{
    class Class_Xml_txmsg
    {
        #region //--基本設定
        //---------回復訊息-----XML添加了appcmd三個字串
        private string SendxmlBuildIn(string Ptype, string ch_length, string data)
        {
            string wizard_num = "CC128-v1.29";

            StringBuilder xmlString = new StringBuilder();
            xmlString.Append("<msg>");

            //-----網路卡編號------------
            xmlString.Append(string.Format("<src>{0}</src>", wizard_num));
            xmlString.Append(string.Format("<uid>{0}</uid>", "161A582015AA09B"));
            // 組合統計時間
            System.DateTime now = System.DateTime.Now;
            // The date uses the current culture's short date pattern. Time parts are not
            // zero-padded, so 9:05:03 is sent as "9:5:3".
            xmlString.Append(string.Format("<date>{0}</date>", now.Date.ToString("d")));
            xmlString.Append(string.Format("<time>{0}:{1}:{2}</time>", now.Hour, now.Minute, now.Second));
            xmlString.Append(string.Format("<day>{0}</day>", now.Day.ToString()));

            //---自定義------
            xmlString.Append(string.Format("<P_type>{0}</P_type>", Ptype));
            xmlString.Append(string.Format("<ch>{0}</ch>", ch_length));
            // The data fragment is inserted as is. Its markup must already be well formed.
            xmlString.Append(string.Format("{0}", data));
            xmlString.Append("</msg>");
            return xmlString.ToString();
        }

        //-----------------------------------------------------
        public string Message_settings_Str(int indx, string str1, string str2)//參數indx對應參數號碼文件資料
        {
            string Sendstr = "";
            string data = string.Format("<data><key>{0}</key><val>{1}</val></data>", str1, str2);
            // An indx outside 1 to 3 matches no case, and an empty string is returned.
            switch (indx)
            {
                case 1: Sendstr = SendxmlBuildIn("setdata", "1", data);
                    break;
                case 2: Sendstr = SendxmlBuildIn("setdata_w", "1", data);
                    break;
                case 3: Sendstr = SendxmlBuildIn("hour", "1", data);
                    break;
            }
            return Sendstr;
        }
        #endregion
    }
}
