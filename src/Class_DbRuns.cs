using System;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace Energe_Demand_PC_Software
{
    /// <summary>
    /// Holds one SQLite connection, which each call opens and closes. Two calls on the same object
    /// must not overlap.
    /// </summary>
    class Class_DbRuns : IDisposable
    {
        protected string dbConnection;//数据库名字
        SQLiteConnection cnn; //数据库连接
        private bool disposed = false;

        #region 构造函数

        /// <summary>
        /// 数据库链接字符串默认为history.ldb
        /// </summary>
        public Class_DbRuns()
        {
            // A relative file name, found through the process working directory.
            dbConnection = "Data Source = history.ldb";//数据库链接字符串默认sqlite
            cnn = new SQLiteConnection(dbConnection);
        }
        // Dispose() calls Dispose(true)  
        public void Dispose()
        {
            Dispose(true);

            // Take yourself off the Finalization queue   
            // to prevent finalization code for this object  
            // from executing a second time.  
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.  
        // If disposing equals true, the method has been called directly  
        // or indirectly by a user's code. Managed and unmanaged resources  
        // can be disposed.  
        // If disposing equals false, the method has been called by the  
        // runtime from inside the finalizer and you should not reference  
        // other objects. Only unmanaged resources can be disposed.  
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.  
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed   
                // and unmanaged resources.  
                if (disposing)
                {
                    // Dispose managed resources.  (Empty)  
                }

                // Note disposing has been done.  
                disposed = true;

            }
        }
        ~Class_DbRuns()
        {
            // Do not re-create Dispose clean-up code here.  
            // Calling Dispose(false) is optimal in terms of  
            // readability and maintainability.  
            Dispose(false);
        }
        /// <summary>
        /// 重载构数  链接connstr1指定的数据库文件
        /// </summary>
        /// <param name="connstr1"></param>  
        public Class_DbRuns(string connstr1)  //重载构数
        {
            // The given path becomes the data source, e.g. "d.ldb" gives "Data Source=d.ldb".
            dbConnection = string.Format("Data Source={0}", connstr1);//数据库链接字符串定义
            cnn = new SQLiteConnection(dbConnection);
        }

        #endregion

        #region 函数定义

        //查询数据库文件是否存在
        public bool CheckFile()
        {
            //检测数据库
            if (!File.Exists(new SQLiteConnectionStringBuilder(dbConnection).DataSource))
            {
                // The path is taken from the connection string. SQLite creates a missing file on
                // Open, so call this before querying to tell a missing file from an empty one.
                return false;
            }
            else
            {
                return true;
            }
        }



        /// <summary>
        /// ////打开数据库查询数据，并按表格赋值
        /// </summary>
        /// <param name="sqlstr"></param>
        /// <returns></returns>
        public DataTable Db_data_Reader(String sqlstr, params SQLiteParameter[] parameters)
        {
            DataTable dataTable = new DataTable();
            try
            {
                cnn.Open();//打开连接
                SQLiteCommand mycommand = new SQLiteCommand(cnn);
                mycommand.CommandText = sqlstr;
                mycommand.Parameters.AddRange(parameters);
                SQLiteDataReader reader = mycommand.ExecuteReader();
                // Load reads every row before the reader and connection are closed.
                dataTable.Load(reader);
                reader.Close();
                cnn.Close();
            }
            catch { }
            finally
            {
                // Runs after success or failure. On failure the table comes back empty or partly
                // filled.
                cnn.Close();
            }
            return dataTable;
        }
        /// <summary>
        ///删除保存历史记录的数据库中的数据
        /// </summary>
        /// <param name="sqlstr"></param>
        /// <returns></returns>
        public bool Db_data_Query(String sqlstr, params SQLiteParameter[] parameters)
        {
            // Returns true whenever the statement runs, even if it changes no rows, and false on
            // any exception.
            try
            {
                cnn.Open();//打开连接
                SQLiteCommand mycommand = new SQLiteCommand(cnn);
                mycommand.CommandText = sqlstr;
                mycommand.Parameters.AddRange(parameters);
                mycommand.ExecuteNonQuery();
                cnn.Close();
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                // Runs after either return value is chosen, so the connection is always closed.
                cnn.Close();
            }
        }

        #endregion
    }
}
