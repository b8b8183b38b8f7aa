using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System;

/// <summary>
/// Single persistent holder of GameProgress, saved to GameProgress.xml under persistentDataPath.
/// </summary>
public class XMLManager : MonoBehaviour
{
    [HideInInspector]
    public bool UpisGotov = false;
    [HideInInspector]
    public bool CitanjeGotovo = false;
    //Instanca
    public static XMLManager ins;
    [HideInInspector]
    public GameProgress le;
    //Pravi se instanca i ako postoji file sa igriu ili se pravi novi ako ne postoji
    void Awake()
    {
        // The first instance wins; later copies are destroyed before they can touch the file.
        if (ins == null)
        {
            ins = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        if (File.Exists(Application.persistentDataPath + "/GameProgress.xml"))
        {
            ins.LoadGameProgress();
        }
        else
        {
            // With no file yet, the current le, still empty on a fresh object, is written to make
            // one.
            ins.SaveGameProgress();
        }
    }
    //Cuvanje igre
    public void SaveGameProgress()
    {
        UpisGotov = false;
        XmlSerializer xsLevel = new XmlSerializer(typeof(GameProgress));
        // FileMode.Create truncates an existing file. If Serialize throws, the stream stays open
        // and UpisGotov stays false.
        FileStream fsLevel = new FileStream(Application.persistentDataPath + "/GameProgress.xml", FileMode.Create);
        xsLevel.Serialize(fsLevel, le);
        fsLevel.Close();
        Debug.Log("Uspesno cuvanje progresa");
        UpisGotov = true;
    }
    //Ucitavanje igre
    public void LoadGameProgress()
    {
        CitanjeGotovo = false;
        XmlSerializer xsLevel = new XmlSerializer(typeof(GameProgress));
        // A missing file throws; a malformed one keeps le as it was. Either way CitanjeGotovo stays
        // false.
        FileStream fsLevel = new FileStream(Application.persistentDataPath + "/GameProgress.xml", FileMode.Open);
        try
        {
            le = (GameProgress)xsLevel.Deserialize(fsLevel);
        }
        catch (InvalidOperationException)
        {
            return;
        }
        finally
        {
            fsLevel.Close();
        }
        Debug.Log("Uspesno loadovanje levela");
        CitanjeGotovo = true;
    }
}

[Serializable]
public class GameProgress
{
    /// <summary>
    /// Without a Passed element in the file, the list deserializes as null.
    /// </summary>
    public System.Collections.Generic.List<int> Passed;
    
}
