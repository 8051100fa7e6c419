/*
 * Declares an empty MonoBehaviour subclass, with no fields, methods or behaviour.
 */
using UnityEngine;

public class AudioControllerOld : MonoBehaviour
{
}
