/*
 * Gives this install one id that lasts across runs. The first read of Instance builds the only
 * object, and its constructor loads the id from a file under persistentDataPath or makes and saves
 * a new one.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// An id for this install: made on first use, then kept in a file under persistentDataPath.
/// </summary>
public class PersonalIdentifier
{
    private const string _FileName = "PersonalIdentifier.txt";
    private static PersonalIdentifier _Instance = null;

    public static PersonalIdentifier Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new PersonalIdentifier();
            }
            return _Instance;
        }
    }

    private PersonalIdentifier()
    {
        string path = Path.Combine(Application.persistentDataPath, _FileName);
        if (File.Exists(path))
        {
            UniqueID = File.ReadAllText(path).Trim();
        }
        // This covers both a missing file and one that is empty or only whitespace after Trim. A
        // new id is 32 hex digits with no dashes (format "N").
        if (string.IsNullOrEmpty(UniqueID))
        {
            UniqueID = Guid.NewGuid().ToString("N");
            // The folder is created first, so WriteAllText does not fail on a missing directory.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(path, UniqueID);
        }
    }

    public string UniqueID { get; private set; }
}
