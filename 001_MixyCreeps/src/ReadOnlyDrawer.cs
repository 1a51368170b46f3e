using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;

    [CustomPropertyDrawer (typeof(ReadOnlyAttribute))]
    public class ReadOnlyDrawer : PropertyDrawer
    {   

        public override float GetPropertyHeight(SerializedProperty prop, GUIContent label) 
        {
            return EditorGUI.GetPropertyHeight(prop, label, true);
        }
        

        public override void OnGUI(Rect position, SerializedProperty prop, GUIContent label) {

            //draw field an make it disabled
            GUI.enabled = false;
            EditorGUI.PropertyField(position, prop, label, true);
            GUI.enabled = true;
        }
    }
#endif
