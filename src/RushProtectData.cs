/*
 * Stores the selected index and the per-entry track and mission values as encrypted bytes in a
 * lazily created singleton. Each enc setter encrypts a string with Encryption.Encrypt under a key
 * made at construction and appends it to its list, so entries line up by insertion order. The dec
 * getters decrypt the selected index and use it to pick and decrypt the matching entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RushProtectData
{
    private string _PassKey;

    private byte[] _SelectedList;
    private List<byte[]> _MaxLap;
    private List<byte[]> _TrackID;
    private List<byte[]> _TrackAssetName;
    private List<byte[]> _MissionID;
    private List<byte[]> _MissionAssetName;

    private RushProtectData()
	{
		// The tick count as a decimal string; it is fixed for the singleton's lifetime, and every
		// stored entry depends on it.
		_PassKey		= DateTime.Now.Ticks.ToString();
		_MaxLap			= new List<byte[]>();
		_TrackID		= new List<byte[]>();
		_TrackAssetName = new List<byte[]>();
		_MissionID		= new List<byte[]>();
		_MissionAssetName = new List<byte[]>();	
	}

	private static RushProtectData _instance = null;
	public static RushProtectData Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new RushProtectData();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Encodes with the platform default encoding before encrypting; null input gives null.
	/// </summary>
	public byte[] encStrToByte(string source)
	{
		if(_PassKey == null || source == null)
			return null;

		return Encryption.Encrypt(System.Text.Encoding.Default.GetBytes(source), _PassKey);
	}

	public string decByteToString(byte[] source)
	{
		if(source == null || _PassKey == null)
			return null;

		return System.Text.Encoding.Default.GetString(Encryption.Decrypt(source, _PassKey));
	}

	/// <summary>
	/// Null gives -1; int.Parse throws on non-numeric plaintext, and only the try blocks in the
	/// getters below catch that.
	/// </summary>
	public int decByteToInt(byte[] source)
	{
		if(source == null || _PassKey == null)
			return -1;

		return int.Parse(decByteToString(source));
	}

	// SelectedTrackID encryption //
	public string encSelList
	{ 
		set
		{
			// Replaces the single selection: setting "2" makes each dec getter read entry 2 of its
			// list.
			_SelectedList = encStrToByte(value);
		}
	}

	public int decSelList
	{
		get {

			return decByteToInt(_SelectedList);
		}
	}

	// MaxLap encryption //
	public string encMaxLap
	{
		set
		{
			_MaxLap.Add(encStrToByte(value));
		}
	}

	// TrackID encryption //
	public string encTrackID
	{
		set
		{
			_TrackID.Add(encStrToByte(value));
		}
	}

	// _TrackAssetName encryption //
	public string encTrackName
	{
		set
		{
			_TrackAssetName.Add(encStrToByte(value));
		}
	}

	// MaxLap decryption //
	public int decMaxLap
	{
		get
		{
			// With no selection set, the index is -1 and the list indexer throws; the catch logs
			// it and returns -1.
			try
			{
				return decByteToInt(_MaxLap[decByteToInt(_SelectedList)]);
			}
			catch (Exception ex)
			{
				Debug.LogError("ERROR : " + ex.ToString());
				return -1;
			}
		}
	}

	// TrackID decryption //
	public int decTrackID
	{
		get
		{
			try
			{
				return decByteToInt(_TrackID[decByteToInt(_SelectedList)]);
			}
			catch (Exception ex)
			{
				Debug.LogError("ERROR : " + ex.ToString());
				return -1;
			}
		}
	}

	// _TrackAssetName decryption //
	public string decTrackAsset
	{
		get
		{
			try
			{
				return decByteToString(_TrackAssetName[decByteToInt(_SelectedList)]);
			}
			catch (Exception ex)
			{
				Debug.LogError("ERROR : " + ex.ToString());
				return null;
			}
		}
	}

	public int decMissionAssetToTrackID
	{
		get
		{
			// Returns the track ID at the index whose track asset name equals the selected
			// mission's asset name, so _TrackAssetName and _TrackID must be filled in the same
			// order; no match gives -1.
			string strSelectedMissionName = decMissionName;

			// 모든 _TrackAssetName와 비교하여 얻어냄
			for(int i = 0; i < _TrackAssetName.Count; ++i)
			{
				if(decByteToString(_TrackAssetName[i]) == strSelectedMissionName)
				{
					return decByteToInt(_TrackID[i]);
				}
			}

			return -1;
		}
	}

	// _MissionID encryption //
	public string encMissionID
	{
		set
		{
			_MissionID.Add(encStrToByte(value));
		}
	}

	// _MissionAssetName encryption //
	public string encMissionAsset
	{
		set
		{
			_MissionAssetName.Add(encStrToByte(value));
		}
	}

	// _MissionID decryption //
	public int decMissionID
	{
		get
		{
			try
			{
				return decByteToInt(_MissionID[decByteToInt(_SelectedList)]);
			}
			catch (Exception ex)
			{
				Debug.LogError("ERROR : " + ex.ToString());
				return -1;
			}
		}
	}

	// _MissionAssetName decryption //
	public string decMissionName
	{
		get
		{
			try
			{
				return decByteToString(_MissionAssetName[decByteToInt(_SelectedList)]);
			}
			catch (Exception ex)
			{
				Debug.LogError("ERROR : " + ex.ToString());
				return null;
			}
		}
	}

	public byte[] bytesMissionIDFromIndex(int idx)
	{
		// Hands back the still-encrypted bytes; an out-of-range idx throws here, since nothing
		// catches it.
		return _MissionID[idx];
	}
}
