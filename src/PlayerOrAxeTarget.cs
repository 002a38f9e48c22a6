using UnityEngine;

/// <summary>
/// Something the player or the player's axe can hit. When its health runs out, every component
/// of its object hears HandleDying(wasKilledByPlayer).
/// </summary>
public class PlayerOrAxeTarget : MonoBehaviour
{
    [SerializeField]
    private int _Health = 1;

    public int Health
    {
        get { return _Health; }
    }

    public virtual void TakeDamage(int inDamage, Player inFromPlayer, Combo inCombo)
    {
        if (_Health <= 0)
        {
            return;
        }
        _Health -= inDamage;
        if (_Health <= 0)
        {
            gameObject.SendMessage("HandleDying", inFromPlayer != null, SendMessageOptions.DontRequireReceiver);
        }
    }
}
