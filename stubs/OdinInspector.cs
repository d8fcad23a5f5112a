// Stand-in for Odin Inspector (Sirenix.OdinInspector): in the editor its base class serializes what
// Unity cannot, such as dictionaries; here the object holds its fields as they are.
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public class SerializedScriptableObject : ScriptableObject { }
}
