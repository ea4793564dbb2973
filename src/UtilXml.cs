/*
 * Converts between XML and objects with XmlSerializer: loaders read from a Resources text asset, a
 * byte array, a string or a file path, and savers write an object to a file. The Resources and
 * file-path loaders expect a root element named root; the others and both savers use the type's
 * own root name, so a saved file loads with LoadFromXml only if the names match.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System;

public class UtilXml
{
	/// <summary>
	/// 加载XML文档
	/// </summary>
	/// <returns>xml实体</returns>
	/// <param name="filename">xml文件名 </param>
	public static T Load<T>(string filename)
	{
		// Resources.Load returns null for a missing asset, so the next line then throws
		// NullReferenceException.
		TextAsset xmlText  = Resources.Load<TextAsset>(filename);

		StringReader sr = new StringReader(xmlText.text);
		System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(sr);
		// A null resolver keeps the reader from fetching external DTDs or entities.
		reader.XmlResolver = null;
		System.Xml.Serialization.XmlSerializer xmls = new System.Xml.Serialization.XmlSerializer(typeof(T), new System.Xml.Serialization.XmlRootAttribute("root"));
		T config = (T)xmls.Deserialize(reader);
		reader.Dispose();
		reader.Close();

		return config;
	}

	public static T Load<T>(byte[] bytes)
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes);
		System.Xml.XmlTextReader xmlreader = new System.Xml.XmlTextReader(stream);
		xmlreader.XmlResolver = null;
		System.Xml.Serialization.XmlSerializer xmls = new System.Xml.Serialization.XmlSerializer(typeof(T));
		T config = (T)xmls.Deserialize(xmlreader);
		xmlreader.Dispose();
		xmlreader.Close();


		return config;
	}
	public static T LoadString<T>(string bytes)
    {
		StringReader sr = new StringReader(bytes);
		System.Xml.XmlTextReader xmlreader = new System.Xml.XmlTextReader(sr);
		xmlreader.XmlResolver = null;
		System.Xml.Serialization.XmlSerializer xmls = new System.Xml.Serialization.XmlSerializer(typeof(T));
		T config = (T)xmls.Deserialize(xmlreader);
		xmlreader.Dispose();
		xmlreader.Close();


		return config;
	}

	//用定义好的类和xml"反序列化"为对象
	public static object LoadFromXml(Type type, string filename)
	{
		// Takes a file system path, not a Resources path, and keeps the reader's default resolver.
		System.Xml.XmlReader reader = new XmlTextReader(filename);

		System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(type, new System.Xml.Serialization.XmlRootAttribute("root"));
		object res;
		try { res = serializer.Deserialize(reader); }
		finally { reader.Close(); }

		return res;
	}

	//用类生成xml文件
	public static void Save<T>(string filename, T target)
	{
		FileInfo file = new FileInfo(filename);

		if (file.Exists)
		{
			// The old file is deleted first, so a serialization error leaves a partial or empty
			// file.
			file.Delete();
		}
		StreamWriter stream = file.CreateText();
		System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
		try { serializer.Serialize(stream, target); }
		finally { stream.Close(); }
	}

	//用类生成xml文件
	public static void SaveToXml(string filename, Type type, object target)
	{
		FileInfo file = new FileInfo(filename);

		if (file.Exists)
		{
			file.Delete();
		}
		StreamWriter stream = file.CreateText();
		System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(type);
		try { serializer.Serialize(stream, target); }
		finally { stream.Close(); }
	}
}
