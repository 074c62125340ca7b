/*
 * Unity component whose sole job is carrying a PlayerBehaviour.Line value on its object.
 */
using UnityEngine;

public class ObjectInfo : MonoBehaviour
{
    public PlayerBehaviour.Line currentLine;
}
