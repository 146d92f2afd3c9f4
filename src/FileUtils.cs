/*
 * Wraps directory listing and BinaryFormatter file storage, and most operations log exceptions
 * instead of throwing them. FilesInDirectory lists a folder and loads every file through LoadFile,
 * and SaveFile writes what LoadFile reads back.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class FileUtils
{
	public static void CreateDirectory(string directoryName){
		try
		{
			Directory.CreateDirectory(directoryName);
		}
		catch(System.Exception e)
		{
			Debug.LogException(e);
		}
	}

	public static FileInfo[] FilesInfoInDirectory(string directoryName){
		var info = new DirectoryInfo(directoryName);
		// A missing directory gives null, which FilesInDirectory turns into an empty list.
		return !info.Exists ? null : info.GetFiles();
	}

	public static List<T> FilesInDirectory<T>(string directoryName){
		var ret = new List<T>();
		var filesInfo = FilesInfoInDirectory(directoryName);
		if(filesInfo != null){
			foreach(var fileInfo in filesInfo){
				// A file that fails to load still adds an entry, default(T).
				ret.Add(LoadFile<T>(fileInfo.FullName));
			}
		}
		return ret;
	}

	public static T LoadFile<T>(string fileName){
		T t = default(T);
		if (File.Exists(fileName))
		{
			BinaryFormatter bf = new BinaryFormatter();
			// Opening the file happens outside the try, so an error here reaches the caller.
			FileStream file = File.Open(fileName, FileMode.Open);
			try{
				t = (T)bf.Deserialize(file);				
			}
			catch(System.Exception e)
			{
				Debug.LogException(e);
			}
			finally{
				file.Close();
			}
		}
		return t;
	}

	public static void SaveFile(string fileName, object data){
		BinaryFormatter bf = new BinaryFormatter();
		MemoryStream file = new MemoryStream();
		try
		{
			// Serializing into memory first means a serialization error leaves any existing file
			// untouched.
			bf.Serialize(file, data);                   
			File.WriteAllBytes(fileName, file.ToArray());
		}
		catch(System.Exception e)
		{
			Debug.LogException(e);
		}
		finally{
			file.Close();
		}
	}

	public static void DeleteFile (string fileName)
	{
		try
		{
			File.Delete(fileName);                  
		}
		catch(System.Exception e)
		{
			Debug.LogException(e);
		}
	}
}
