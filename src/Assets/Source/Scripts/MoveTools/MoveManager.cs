/*
 * Empty MonoBehaviour with no fields or methods, so attaching it adds no behaviour.
 */
using UnityEngine;

namespace Assets.Source.Scripts.MoveTools
{
    public class MoveManager : MonoBehaviour
    {
    }
}
