/*
 * On Awake, destroys the children and components of the head/Camera child and removes the Sound
 * listener child, where either exists.
 */
using System;
using SeltaVel.Core.CSharp;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public class oFunctionalityStripper : MonoBehaviour
    {
        public void Awake()
        {
            Transform root = base.transform;
            Transform cameraTransform = base.transform.Find("head/Camera");
            if (cameraTransform != null)
            {
                cameraTransform.DestroyChildren();
                Component[] components = cameraTransform.gameObject.GetComponents<Component>();
                foreach (Component component in components)
                {
                    UnityEngine.Object.Destroy(component);
                }
            }
            Transform soundListener = root.Find("Sound listener");
            // Unity's Transform truth test is false when the child is missing, so an object
            // without a listener is left unchanged.
            if (soundListener)
            {
                UnityEngine.Object.Destroy(soundListener.gameObject);
            }
        }
    }
}
