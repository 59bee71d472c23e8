/*
 * Shows a shell as a scene object. RenderHere creates the object on its first call, reparents and
 * repositions it on later calls, and scales it from the shell's diameter and propellant length.
 * Remove queues the object's destruction on the main thread and clears the reference, so the next
 * RenderHere creates a new one.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using UnityEngine;

public class ShellModelRendering
{
    private IShellModelForSubClasses _shell;

    public ShellModelRendering(IShellModelForSubClasses shell)
    {
        _shell = shell;
    }

    private GameObject _currentRender;

    public void RenderHere(Transform parentT, Vector3 localP, ReferenceToComponentId materialRef)
    {
        if (_currentRender == null)
        {
            _currentRender = StaticInstantiables.shellRender.InstantiateACopy(parentT);
            var material = Configured.i.Materials.Find(materialRef, out var found);
            // The material is applied only when the object is first created and the reference is
            // found.
            if (found)
            {
                _currentRender.GetComponent<MeshRenderer>().sharedMaterial = material.Material;
            }
        }
        else
        {
            _currentRender.transform.parent = parentT;
        }
        _currentRender.transform.localPosition = localP;
        _currentRender.GetComponent<MeshFilter>().mesh = _shell.PartsAndMesh.Mesh.Mesh;
        // Width is diameter relative to 0.5, times 2.5, so diameter 0.5 gives 2.5. The z scale is
        // TotalLength × 2.5 divided by 0.5 per part.
        var standardLength = ShellConstants.ModuleStandardDiameter * _shell.PartsAndMesh.AllPartsCount;
        var meshLength = _shell.Propellant.TotalLength * 2.5f;
        var meshWidth = _shell.Diameter  / ShellConstants.ModuleStandardDiameter * 2.5f;
       
        _currentRender.transform.localScale = new Vector3(meshWidth, meshWidth, meshLength / standardLength);

    }

    public void Remove()
    {
        SeltaVel.Core.Timing.GameEvents.Callbacks.DispatchToMainThread(new GameObjectDestroyCallback(_currentRender));
        _currentRender = null;
    }
}

public class GameObjectDestroyCallback : ICallback
{
    private readonly GameObject _obj;

    public GameObjectDestroyCallback(GameObject obj)
    {
        _obj = obj;
    }

    public void Do()
    {
        // Unity objects already destroyed compare equal to null, so a repeated or late callback
        // does nothing.
        if (_obj != null)
        {
            Object.Destroy(_obj);
        }
    }
}
