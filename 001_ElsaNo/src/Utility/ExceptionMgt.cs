/*
 * Appends a text report of an exception and its chain of inner exceptions to a log file named for
 * the day. Publish picks an ErrorLog folder under the web application root when the AppDomain's
 * config file is web.config, and otherwise under the application base directory. It creates that
 * folder if needed and appends to Error<yyyy-MM-dd>.txt. WriteErrorBlock writes host and identity
 * details and the public properties of the outer exception. The overload then follows
 * Exception-typed properties down the chain, numbering the blocks 1), 2), and so on.
 */
using System;
using System.Data;
using System.Text;
using System.Reflection;

namespace ElsaNo.Utility
{

    /// <summary>
    /// 异常处理管理类
    /// </summary>

    public class ExceptionMgt
    {
        /// <param name="ex">异常类</param>
        public static void Publish(Exception ex)
        {

            #region 获得记录日志存放路径

            //获得代码当前所在路径
            string dir = string.Empty;
            if (IsWeb())
            {
                // The web path appends "ErrorLog" with no separator, while the other branch adds
                // "\\ErrorLog".
                dir = System.Web.HttpRuntime.AppDomainAppPath + "ErrorLog";
            }
            else
            {
                dir = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\ErrorLog";
            }
            //给予文件授权，防止在没有权限下创建目录''
            new System.Security.Permissions.FileIOPermission(
                System.Security.Permissions.FileIOPermissionAccess.AllAccess, dir).Demand();

            if (!System.IO.Directory.Exists(dir))
            {
                //如果日志文件夹不存在就创建
                System.IO.Directory.CreateDirectory(dir);
            }
            //设置日志文件路径,这里必须以天命名文件名称
            string FileName = string.Format("{0}\\Error{1}.txt", dir, DateTime.Today.ToString("yyyy-MM-dd"));
            // DateTime.Today gives one file per calendar day, so all errors on the same day go
            // into the same file. Demand throws a SecurityException if the callers lack full
            // access to the path.
            new System.Security.Permissions.FileIOPermission(
                System.Security.Permissions.FileIOPermissionAccess.AllAccess, FileName).Demand();

            //建立文件流，进行写文件
            System.IO.FileStream fs = new System.IO.FileStream(FileName, System.IO.FileMode.Append,
                System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite, 1024, true);
            // FileMode.Append creates the file when it is missing. FileShare.ReadWrite lets other
            // processes open it at the same time. Closing the writer in finally also closes fs.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
            try
            {
                //开始写入日志信息
                string strError = WriteErrorBlock(ex).ToString();
                sw.Write(strError);
            }
            finally
            {
                //关闭写入流
                sw.Close();
            }
            #endregion
        }

        private static bool IsWeb()
        {
            // Compares only the config file's name, ignoring case, so any host whose config file
            // is web.config counts as web.
            return string.Compare(System.IO.Path.GetFileName(
                AppDomain.CurrentDomain.SetupInformation.ConfigurationFile), "web.config", true) == 0;
        }

        private static StringBuilder WriteErrorBlock(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("General Information");
            sb.AppendLine(new string('*', 40));
            sb.AppendLine(string.Format("ExceptionManager.MachineName: {0}", Environment.MachineName));
            sb.AppendLine(string.Format("ExceptionManager.TimeStamp: {0}", DateTime.Now));
            sb.AppendLine(string.Format("ExceptionManager.FullName: {0}", Assembly.GetExecutingAssembly().FullName));
            sb.AppendLine(string.Format("ExceptionManager.AppDomainName: {0}", AppDomain.CurrentDomain.FriendlyName));
            sb.AppendLine(string.Format("ExceptionManager.ThreadIdentity: {0}",
                System.Threading.Thread.CurrentPrincipal.Identity.Name));
            sb.AppendLine(string.Format("ExceptionManager.WindowsIdentity: {0}",
                System.Security.Principal.WindowsIdentity.GetCurrent().Name));
            // The request URL is added only during a request; HttpContext.Current is null outside
            // one.
            if (IsWeb() && System.Web.HttpContext.Current != null)
                sb.AppendLine(string.Format("ExceptionManager.ErrorPage: {0}",
                    System.Web.HttpContext.Current.Request.Url.AbsoluteUri));
            sb.AppendLine();

            sb.AppendLine("Exception Information");

            int iNo = 1;
            sb.AppendLine(string.Format("{0}) {1}", iNo, new string('*', 40)));
            // Uses the runtime type, so a derived exception also lists its own extra public
            // properties.
            System.Reflection.PropertyInfo[] ExceptionPropertys = GetPropertyInfo(ex);

            Exception InnerException = null;

            foreach (PropertyInfo pi in ExceptionPropertys)
            {
                // Matches only properties whose declared type is exactly Exception. Only the
                // value's type name is printed, and the last such value becomes the next block.
                if (pi.PropertyType == typeof(Exception))
                {
                    sb.AppendLine(string.Format("{0}: {1}", pi.Name,
                                    (pi.GetValue(ex, null) == null ?
                                    "NULL" : pi.GetValue(ex, null).GetType().Name)));
                    InnerException = (Exception)pi.GetValue(ex, null);
                }
                else
                    sb.AppendLine(string.Format("{0}: {1}", pi.Name, pi.GetValue(ex, null)));
            }
            sb.AppendLine();

            // The block number increases along the chain: the outer block is 1, its inner
            // exception 2, that one's inner exception 3.
            if (InnerException != null)
                WriteErrorBlock(InnerException, sb, ++iNo);

            return sb;
        }

        private static void WriteErrorBlock(Exception ex, StringBuilder sb, int iNo)
        {
            System.Reflection.PropertyInfo[] propertyInfos = GetPropertyInfo(ex);
            Exception InnerException = null;
            sb.AppendLine(string.Format("{0}) {1}", iNo, new string('*', 40)));
            // Inner blocks start with their type name instead of the general details.
            sb.AppendLine(string.Format("InnerException:{0}", ex.GetType().Name));

            foreach (PropertyInfo pi in propertyInfos)
            {
                if (pi.PropertyType == typeof(Exception))
                {
                    sb.AppendLine(string.Format("{0}: {1}", pi.Name,
                                    (pi.GetValue(ex, null) == null ?
                                    "NULL" : pi.GetValue(ex, null).GetType().Name)));
                    InnerException = (Exception)pi.GetValue(ex, null);
                }
                else
                    sb.AppendLine(string.Format("{0}: {1}", pi.Name, pi.GetValue(ex, null)));
            }
            sb.AppendLine();

            if (InnerException != null)
                WriteErrorBlock(InnerException, sb, ++iNo);
        }

        private static PropertyInfo[] GetPropertyInfo(Exception ex)
        {
            PropertyInfo[] properties = null;
            // A null exception gives null rather than an empty array.
            if (ex == null) return properties;

            Type type = ex.GetType();
            properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            return properties;
        }

    }
}
