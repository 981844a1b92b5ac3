// The design scene's saving part (J13): the save dialog and the error toast get their texts; the saving overlay,
// the "saved" panel and the exit prompt's backdrop are plain prefabs. The design scene takes no snapshot (only AR does).
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static partial void DesignSaving(GameObject root) { DialogPrefabs(); }
    }
}
