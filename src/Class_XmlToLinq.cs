using System;
using System.Collections.Generic;
using System.Linq;
//---公用函式--------------------------
//---XML函式--------------------------
using System.Xml.Linq;

using System.Data.SqlClient;
using System.Collections;
using Form_DatePicker;

namespace Energe_Demand_PC_Software
{
    class Class_XmlToLinq
    {
        /***************************
         * (新增)
         * 說明：利用LINQ（創建xml文件時，創建的頭文件）
         *******************************/
        public static void CreateXE()
        {
            // Replaces the shared document with an empty "datats" root. Any unsaved nodes are
            // discarded.
            Class_XmlToLinq.xmlPowerDay = new XElement("datats");
        }

        /// <summary>
        /// Loads the file, removes every "data" child and saves it back to the same path, keeping
        /// the root. The loop runs over a copy, since Elements() is lazy and Remove would stop it early.
        /// </summary>
        public static void delete_day(string url)
        {
            Class_XmlToLinq.xmlPowerDay = XElement.Load(url);
            var person = from el in xmlPowerDay.Elements("data") select el;
            if (person.Count() > 0)
            {
                foreach (XElement el in person.ToList())
                {
                    el.Remove();
                }
            }
            //----------------------------------
            Class_XmlToLinq.xmlPowerDay.Save(url);
        }

        /***************************
         * 原名：connect XML_RP
         * 說明：讀取report.xml各項元素
         ********************************/
        public static void ReadXml_RP(string url)
        {
           Class_XmlToLinq.xmlPowerDay = XElement.Load(url);
        }

        /***************************
         * 說明：儲存report.xml各項元素
         ********************************/
        public static void SaveXml_RP(string url)
        {
            Class_XmlToLinq.xmlPowerDay.Save(url);
        }

        /***************************
         * 說明：新增一筆data節點
         *******************************/
        public static void AddPerson(string date, string watt, string unit)
        {
            XElement data = new XElement("data",
                                   new XElement("date", date),
                                   new XElement("watt", watt), new XElement("unit", unit));
            // Appends to the in-memory document only. SaveXml_RP must be called to persist it, and
            // xmlPowerDay must be loaded or created first.
            xmlPowerDay.Add(data);
        }

        /***************************
         * 說明：依watt搜尋data節點
         *******************************/
        public static string SearchPerson(string name)
        {
            // The result is stored in the static person1 field and compared by exact string. If
            // several nodes match, the last one is returned; if none match, the result is "".
            person1 = from el in xmlPowerDay.Elements("data")
                      where (string)el.Element("watt") == name
                      select el;

            string show_online="";
            foreach (XElement el in Class_XmlToLinq.person1)
            {
                show_online = "watt :"+(string)el.Element("watt");
            }
            return show_online;
        }
        public static IEnumerable<XElement> person1;

        public static void SearchPerson1(string time)
        {
            person1 = from el in xmlPowerDay.Elements("data")
                         where (string)el.Element("date") == time
                         select el;
        }

        public static XElement xmlPowerDay;
        /***************************
         * 原名：XmlSaveRP
         * 說明：在機房顯示功率錶中編輯時的改寫函式
         *******************************/
        public static void EditPerson(string date, string watt, string unit)
        {
            // Every "data" node is replaced with the same date, watt and unit. The loop runs over a
            // copy, since replacing nodes inside a lazy Elements() loop would stop it early.
            var person = from el in xmlPowerDay.Elements("data")
                         select el;

            foreach (XElement el in person.ToList())
            {
                el.ReplaceWith(new XElement("data",
                              new XElement("date", date),
                                   new XElement("watt", watt),
                                        new XElement("unit", unit)));
            }
        }

        /***************************
         * (刪除節點)
         * 說明：利用LINQ實現
         *******************************/
        public static void DelPerson(string name)
        {
            // Deletes the "data" nodes whose watt equals name, the key SearchPerson(name) matches.
            var person = from el in xmlPowerDay.Elements("data")
                         where (string)el.Element("watt") == name
                         select el;

            foreach (XElement el in person.ToList())
            {
                el.Remove();
            }
        }
    }
}
