/*
 * Describes one state of a multi-state button: the sprite to show, the label text and a float
 * value that the button itself does not use. Because it is Serializable with serialized fields, it
 * can be edited in the Unity inspector.
 */
using System;

using UnityEngine;
using UnityEngine.Serialization;

namespace CoreScripts.DisplayManagement.UiManagement.UiBaseControllers.ButtonsUi
{
    [Serializable]
    public struct ButtonStateData
	{
		[SerializeField]
		public string SpriteName;

		[SerializeField]
		public string LabelText;
		
		[SerializeField]
		public float Data;

		public ButtonStateData(string spriteName ,string labelText, float data)
		{
			SpriteName = spriteName;
			LabelText = labelText;
			Data = data;
		}
    }
}
