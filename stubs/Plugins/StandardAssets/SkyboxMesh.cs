// Stands in for the `SkyboxMesh` component (a mesh-drawn skybox); the game only checks that it is there.
using UnityEngine;

public partial class SkyboxMesh : MonoBehaviour
{
}
