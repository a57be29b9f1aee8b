using UnityEngine;

//a path object that an AI can be given; the AI only keeps a reference to it
public class PathScript : MonoBehaviour
{
}
