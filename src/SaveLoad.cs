using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game slots and their saves, kept across scenes, and the scene changes.
/// </summary>
public class SaveLoad : MonoBehaviour
{
    protected static SaveLoad _saveLoad;
    public bool _UsingController;
    public int _GameNo;
    public int _FileNo;
    public MetaData _MetaData = new MetaData();

    public static SaveLoad Instance()
    {
        return _saveLoad;
    }

    private void Awake()
    {
        if (_saveLoad != null)
        {
            Destroy(gameObject);
        }
        else
        {
            _saveLoad = this;
            DontDestroyOnLoad(this);
        }
    }

    public int GetEmptyGame()
    {
        return 1;
    }

    public bool CheckDirectory(int game)
    {
        return false;
    }

    public bool CheckForFiles(int game)
    {
        return false;
    }

    public bool CheckFile(int game, int file)
    {
        return false;
    }

    public string[] GetOrderedFiles(int index)
    {
        return new string[0];
    }

    public bool Load(int game, int file)
    {
        return false;
    }

    public bool LoadMeta()
    {
        return false;
    }

    public void ForceMetaSave()
    {
    }

    public void Erase(int game)
    {
    }

    public void Save(int game)
    {
    }

    public IEnumerator LoadScene(string scene)
    {
        SceneManager.LoadScene(scene);
        yield return null;
    }

    public IEnumerator CleanUp()
    {
        yield return null;
    }
}
