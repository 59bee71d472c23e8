/*
 * Builds and caches two combined meshes from a shell's parts: Mesh from all parts at 0.2 spacing,
 * and ShellMesh from the shell parts at 0.5 spacing and 2.5 scale. Each getter builds its mesh
 * only on first access and returns StaticEmptyMesh while no mesh exists. Delete destroys both
 * meshes.
 */
using UnityEngine;

public class ShellModel_Mesh : IShellModel_Mesh
{
    private IShellModelPartsAndMesh _shell;

    private const float _meshLength = 0.2f;

    public ShellModel_Mesh(IShellModelPartsAndMesh shell)
    {
        _shell = shell;
    }

    private bool _meshCreatedOnce = false;
    private Mesh _mesh = null;
    public Mesh Mesh
    {
        get
        {
            if (!_meshCreatedOnce)
            {
                // The flag is set before building, so the mesh is never rebuilt, even after Delete
                // clears it; later reads then get StaticEmptyMesh.
                _meshCreatedOnce = true;
                CreateMesh();
            }
            if (_mesh != null)
            {
                return _mesh;
            }
            else
            {
                return StaticEmptyMesh.EmptyMesh;
            }
        }
        set => _mesh = value;
    }

    private void CreateMesh()
    {
        CombineInstance[] combines = new CombineInstance[_shell.AllPartsCount];
        var pos = new Vector3(0, 0f, -0.1f * _shell.AllPartsCount);
        for (int i = 0; i < _shell.AllPartsCount; i++)
        {
            combines[i].mesh = _shell.AllParts[i].MeshLoader.Get().GetMesh();
            // pos is advanced before use, so the parts sit centred on the origin: three parts
            // start at −0.3 and land at −0.1, 0.1 and 0.3.
            combines[i].transform = Matrix4x4.TRS(pos += new Vector3(0f, 0f, _meshLength), Quaternion.identity, Vector3.one);
        }
        // An existing mesh is reused and overwritten by CombineMeshes instead of being replaced.
        if (_mesh == null)
        {
            Mesh = new Mesh();
        }
        Mesh.CombineMeshes(combines);
    }

    private bool _shellMeshCreatedOnce = false;
    private Mesh _shellMesh = null;
    public Mesh ShellMesh
    {
        get
        {
            if (!_shellMeshCreatedOnce)
            {
                _shellMeshCreatedOnce = true;
                CreateShellMesh();
            }
            if (_shellMesh != null)
            {
                return _shellMesh;
            }
            else
            {
                return StaticEmptyMesh.EmptyMesh;
            }
        }
        set => _shellMesh = value;
    }

    private void CreateShellMesh()
    {
        CombineInstance[] combines = new CombineInstance[_shell.ShellPartsCount];
        var pos = new Vector3(0, 0f, -0.1f * _shell.ShellPartsCount);
        for (int i = 0; i < _shell.ShellPartsCount; i++)
        {
            combines[i].mesh = _shell.ShellParts[i].MeshLoader.Get().GetMesh();
            // Starts at −0.1 per part but steps 0.5, so two shell parts land at 0.3 and 0.8.
            combines[i].transform = Matrix4x4.TRS(pos += new Vector3(0f, 0f, 0.5f), Quaternion.identity, Vector3.one* 2.5f);
        }
        if (_shellMesh == null)
        {
            ShellMesh = new Mesh();
        }
        ShellMesh.CombineMeshes(combines);
    }

    public void Delete(float waitTime = 0f)
    {
        if (_mesh != null)
        {
            // waitTime delays Unity's destruction, while the fields are cleared at once.
            Object.Destroy(_mesh,waitTime );
            _mesh = null;
        }

        if (_shellMesh != null)
        {
            Object.Destroy(_shellMesh, waitTime);
            _shellMesh = null;
        }
    }
}
