/*
 * Stores string settings as ID/Value rows of one DataTable, saved with its schema to an XML file,
 * by default cfg.xml beside the executable. Every read and write reloads the whole file, so
 * nothing is cached and outside changes are seen on the next call. Boolean settings are kept as
 * "1" or "0".
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization ;

namespace ElsaNo.WinForm
{
	/// <summary>
	/// å¨ç¨ç¼ç¨ä¸­å¸¸å°çé¤äºé¡¹ç®æ¬èº«è³è®¯,è¿æååå§è³è®¯åè¾å¤çå¨åãç¯å¢åæ¸ä¿å­çæ¹å¼æå¤æ¾ç¨,
	/// ä¾å¦å¨é¨åæ¸éå¥½å¤ç¨æ¶,å¦ä½ä½¿ä»éå¨æå¬å±ä»åçå°æ¹,å°å¡æ½å¨xml.xmlè£ç¨ä¾å°±å¯ä»¥ä¾çºå³ç¨äº,
	/// éæ¡æ¯å¤ä¾æä¾ä¸åç±»åæ¨¡ç°æ°´å¹³æ§é«,å¼ç¨ç¨å¼æ¯å¦ä¸: 
	/// </summary>
	public class MyConfig
	{
		//æå®è¨­å®æªä½ç½®,ä¾å¦ç¨ç¯é,å¯ä»¥æ¾å¨ç¨å¼æå¨ç®¡çæ¡æ¶,å¦æ³ä¸è¦è¨­å®,é è¨­å°±æ¯ç¡¬ç¢çæ¨¹å±¤ä¸çæªæ¡,å¦ä» && å®è£æå¤å±¤æ¨¹,åè¨­å®å°ç¬¬å¹¾å±¤ç­,
		//æç¨±æ¯è½è²æ¡£è·¯å¾,ä¸ééå°±è¦æè¨­å®å¥½å³å¯,ä»åå½æä½ç½®æªæ¡ååæ ·çä½ç½®,å°±ä¸ç¨è¨­å®å¨,é¤é¿å¥å»ºç«çæªæ¡.
		private string path=Application.StartupPath+"\\"+"cfg.xml";
		/// <summary>
		/// é è¨­æªä½ç½®
		/// </summary>
		public MyConfig()		{}
		/// <summary>
		/// æå®æªä½ç½®
		/// </summary>
		/// <param name="_path">è©²æªæ¡ä½ç½®</param>
		public MyConfig(string _path)
		{
			// Replaces the default path; the file need not exist yet, because the first SaveCfg
			// creates it.
			path=_path;
		}
		/// <summary>
		/// å»ºç«dataTable 
		/// </summary>
		/// <returns>DataTable</returns>
		private DataTable CreateTable()
		{
			DataTable dt=new DataTable();
			dt.Columns.Add("ID",typeof(string));
			dt.Columns.Add("Value",typeof(string));
			return dt;
		}
		/// <summary>
		/// åå¾æå®ä¼éµKEYå¼
		/// </summary>
		/// <param name="key">æå®ä¼éµKEY</param>
		/// <returns>string</returns>
		public string GetCfg(string key)
		{
			return GetCfg(key,"");
		}

		/// <summary>
		/// å¦æè¨­ç½®ç¼ºå°,æå®toè¿åçå¼,è¥ææ­£ç¢ºè¨­ç½®æ¬¡å¼,ç´æ¥è¿ååªå¼
		/// </summary>
		/// <param name="key">æå®ä¼éµKEY</param>
		/// <param name="dValue">é è¨­å¼</param>
		/// <returns>string</returns>
		public bool GetCfgBoolean(string key,bool dValue)
		{
			string settingValue=GetCfg(key);
			// Only exactly "1" or "0" count. A missing key reads as an empty string and, like any
			// other text, yields dValue.
			if(settingValue=="1")
				return true;
			if(settingValue=="0")
				return false;
			return dValue;
		}

		/// <summary>
		/// åå¾è¨­ç½®å¼
		/// </summary>
		/// <param name="key">æå®ä¼éµKEY</param>
		/// <param name="defaultValue">å¦æè¨­ç½®ç¼ºå°,æå®toè¿åçå¼,è¥ææ­£ç¢ºè¨­ç½®æ¬¡å¼,ç´æ¥è¿ååªå¼</param>
		/// <returns>string</returns>
		public string GetCfg(string key,string defaultValue)
		{
			try
			{
				DataSet ds=new DataSet();
				ds.ReadXml(path,XmlReadMode.ReadSchema);
				// Doubles single quotes so the key stays inside the filter literal; for example,
				// it's becomes ID='it''s'. A null key searches for an empty ID.
				DataRow[] dr=ds.Tables[0].Select("ID='"+(key==null?"":key.Replace("'","''"))+"'");
				if(dr.Length==0)
					return defaultValue;
				return dr[0]["Value"].ToString();
			}
			catch
			{
				// Any failure, such as a missing or unreadable file, returns defaultValue.
				return defaultValue;
			}
		}
		/// <summary>
		/// è¨­ç½®KEYå¼,é¤äº<b>dataTableçID</b>ä¸å¯ä»¥éè¤å¤,å¶é¤å,æ©è²éé¨ç¶æ
		/// </summary>
		/// <param name="key">ç¨±"dataTableçID"ä¹å¯,ãç¨±"ä¼éµå¼KEY"ä¹å¯</param>
		/// <param name="show">æ¯å¦é¡¯ç¤ºãå¯ç¨±éçåæéã</param>
		/// <returns>void</returns>
		public void SaveCfg(string key,bool show)
		{
			if(show)
				SaveCfg(key,"1");
			else
				SaveCfg(key,"0");
		}

		/// <summary>
		/// è¨­ç½®KEYå¼,é¤äº<b>dataTableçID</b>ä¸å¯ä»¥éè¤å¤,å¶é¤å,æ©è²éé¨ç¶æ
		/// </summary>
		/// <param name="key">ç¨±"dataTableçID"ä¹å¯,ãç¨±"ä¼éµå¼KEY"ä¹å¯</param>
		/// <param name="strCfg">"ä¼éµKEY"çå¼</param>
		public void SaveCfg(string key,string strCfg)
		{
			// A null key is saved as the empty ID that GetCfg searches for.
			if(key==null) key="";
			try
			{
				bool flag=false;
				DataSet ds=new DataSet();
				try
				{
					ds.ReadXml(path,XmlReadMode.ReadSchema);
					for(int i=0;i<ds.Tables[0].Rows.Count;i++)
					{
						// Keys match here regardless of case, and only the first matching row is
						// updated.
						if(ds.Tables[0].Rows[i]["ID"].ToString().ToLower()==key.ToLower())
						{
							flag=true;
							ds.Tables[0].Rows[i]["Value"]=strCfg;
							ds.WriteXml(path,XmlWriteMode.WriteSchema);
							break;
						}
					}
				}
				catch
				{
					// Any exception while reading, matching or updating lands here. The file is
					// then rewritten with a new table holding only this key.
					ds=new DataSet();
					DataTable dt=CreateTable();
					DataRow dr=dt.NewRow();
					dr["ID"]=key;
					dr["Value"]=strCfg;
					dt.Rows.Add(dr);
					ds.Tables.Add(dt);
					ds.WriteXml(path,XmlWriteMode.WriteSchema);
					flag=true;
				}
				finally
				{
					// flag is still false only when the file loaded and no row matched, so the key
					// is appended as a new row. Failures here reach the outer catch and are
					// ignored.
					if(!flag)
					{
						ds=new DataSet();
						ds.ReadXml(path,XmlReadMode.ReadSchema);
						DataRow dr1=ds.Tables[0].NewRow();
						dr1["ID"]=key;
						dr1["Value"]=strCfg;
						ds.Tables[0].Rows.Add(dr1);
						ds.WriteXml(path,XmlWriteMode.WriteSchema);
					}
				}
			}
			catch
			{

			}
		}
	}
}
