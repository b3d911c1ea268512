// Stand-in for Unity Standard Assets' AntialiasingAsPostEffect: an image effect component on a camera; nothing is rendered, so it has no settings.
using UnityEngine;

public class AntialiasingAsPostEffect : MonoBehaviour
{
}
