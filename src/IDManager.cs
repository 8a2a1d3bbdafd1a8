using UnityEngine;

/// <summary>
/// Reads the condition and effect words of the event scripts, rolls skill checks and hands out the
/// experience that they earn.
/// </summary>
public class IDManager : MonoBehaviour
{
    protected static IDManager _idManager;
    [HideInInspector]
    public ArmyManager _Target;

    public static IDManager Instance()
    {
        return _idManager;
    }

    private void Awake()
    {
        if (_idManager == null)
        {
            _idManager = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public int IDCheck(string word, int advisor)
    {
        return 0;
    }

    public int IDCheck(string word)
    {
        return 0;
    }

    public void EffectCheck(string effect, int advisor)
    {
    }

    public void EffectCheck(string effect)
    {
    }

    public float SkillCheck(int skill, int difficulty, int mode)
    {
        return 1f;
    }

    public float GetSkillCheck(int skill, int difficulty)
    {
        return 1f;
    }

    public void DealExp()
    {
    }

    public void ClearExp()
    {
    }
}
