/*
 * Holds player progress stored in a binary file. Load reads the fields in exactly the order Save
 * writes them, after the base data. SaveToFileCallback writes a fresh file under the persistent
 * data path.
 */
using UnityEngine;
using Ixrito.Persistence;
using System.IO;




public class PersistentData : SyncDataBase
{
	public int SelectedVehicleIndex;
	public bool AdsRemoved;
	public int[] HighScore=new int[3];
	public string NoAdsTime="0";

	public override void Load(BinaryReader br)
	{
		base.Load(br);

		try
		{
			int i;
			int length;

			length	=br.ReadInt32();
			// A stored count of zero or less keeps the current HighScore array.
			if(length>0)
			{
				HighScore	=new int[length];
				for(i=0; i<length; i++)
				{
					HighScore[i]=br.ReadInt32();
				}
			}

			SelectedVehicleIndex=br.ReadInt32();
			AdsRemoved=br.ReadBoolean();
			NoAdsTime=br.ReadString();
		}
		catch
		{
			// Any read failure resets every field of this class to its default.
			HighScore			=new int[3];
			SelectedVehicleIndex=0;
			AdsRemoved=false;
			NoAdsTime="0";
		}
	}



	public override void Save(BinaryWriter bw)
	{
		base.Save(bw);

		int i, length;

		length	 =HighScore.Length;
		bw.Write(length);
		if(length>0)
		{
			for(i=0; i<length; i++)
			{
				bw.Write(HighScore[i]);
			}
		}

		bw.Write(SelectedVehicleIndex);
		bw.Write(AdsRemoved);
		bw.Write(NoAdsTime);
	}

	public override void SaveToFileCallback()
	{

		string		path;
		FileStream	fs;
		BinaryWriter bw;


		path				=Application.persistentDataPath+"/"+FileName;
		fs					=File.Open(path, FileMode.Create);
		bw					=new BinaryWriter(fs);

		Save(bw);

		bw.Close();
		fs.Close();
		fs					=null;
	}
}
