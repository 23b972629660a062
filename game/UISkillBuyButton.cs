/// <summary>
/// Empty MonoBehaviour component with no fields or behaviour of its own.
/// </summary>
public class UISkillBuyButton : UnityEngine.MonoBehaviour
{
}
