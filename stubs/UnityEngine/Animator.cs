// Stand-in for Unity's Animator (not Unity): the scripts only look the component up.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
    }
}
