/*
 * Captures icons automatically. Each frame it picks the next configured prefab, then the next
 * item, and builds a simple render under the Holder child. It then nudges the main orthographic
 * camera until every mesh vertex sits clear of the screen edges. Finally it screenshots the frame
 * to a PNG named by the object's guid. Start prepares the line renderer, the camera references and
 * the global constants. The selection lives in _objectGuid: when it is empty, PickNew runs; when
 * it is set, PositionIt adjusts until a frame needs no change, then Capture writes the file and
 * clears it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using UnityEngine;
using Vectrosity;

public class IconCapture : MonoBehaviour
{
    /// <summary>
    /// Maps some object guids to a different guid used as the output file name in Capture; guids
    /// not listed are saved under their own value.
    /// </summary>
    private Dictionary<Guid, Guid> Converter = new Dictionary<Guid, Guid>()
        
        
    {
        [new Guid("2c56eeab-7432-4c31-b413-68b0ee7e2d7c")] = new Guid("d2cccaa0-415a-413a-964e-ff747f20b964") ,
        [new Guid("b7c60d19-d652-4fcc-af1a-85409c9c131f")] = new Guid("7161f887-4de6-4b5e-9066-f39d6cad9f16") ,
        [new Guid("8f461b33-37cf-4049-b04c-4aa0d2292e2d")] = new Guid("9d4fa368-3e44-4262-a213-4157a14d3677") ,
        [new Guid("c5cec892-2e43-4905-9d28-44fc8ecb5cc7")] = new Guid("213026bc-fd7a-44e6-b543-a31c219aaef0") ,
        [new Guid("c310aa38-b723-4a66-8700-47cffe7647f4")] = new Guid("05537cc1-9df6-4395-a3d4-1db6226c62b5") ,
        [new Guid("cdca5dec-eeee-4849-9b2e-73b23e216465")] = new Guid("788700be-1e74-46d7-9e34-1a5ec2747548") ,
        [new Guid("2e86af10-00e0-4dad-9cac-3b87ca9e468d")] = new Guid("d83e6a25-e6c3-49df-9d0b-de3c5edb579b") ,
        [new Guid("6ebdb4c7-5626-4051-a91f-21fe6e636263")] = new Guid("107478fd-2a4d-4fb0-81b9-1a448d3ba987")
    };

    
    private SeltaVel.Core.Drawing.IVectorLineWrapper _vectorLine;

    private Vector3 p;
    private Vector3 f;
    private Vector3 r;

    public Vector3 Pos;
    public Vector3 Neg;

    /// <summary>
    /// Seconds since startup after which Update runs even when ReplaceMaterialsWithWhite is false.
    /// </summary>
    private float WarmUpTimeRequired = 25;

    private Camera cam;
    private Transform holder;

    private Transform camTransform;

    private readonly List<MeshFilter> _meshFilters = new List<MeshFilter>();

    public bool ReplaceMaterialsWithWhite = true;

    private int _itemNumber;
    private int _prefabNumber;
    private Guid _objectGuid;

    private List<Vector3> verts = new List<Vector3>();

    private void Start()
    {


        
        
        
        Debug.Log($"{Screen.width} by {Screen.height}");
        
        
        
        
        // The line buffer holds 15000 points and is drawn in 3D through a wrapper bound to the
        // main camera.
        VectorLine line = new VectorLine("VL3DWrapper Line", new List<Vector3>(15000), null, 1.0f, LineType.Discrete,
            Joins.None);
        line.material = SeltaVel.Core.Drawing.R_VectorLines.ThreeDLineMaterialNormal.Get();
        line.Draw3D(); //Sets the VectorLines layer to be rendered in 3D, now it will be seen perfectly.
        line.Resize(15000);
        _vectorLine =
            new SeltaVel.Core.Drawing.VectorLineWrapper(new SeltaVel.Core.Cameras.CamTrans(Camera.main),
                line);

        
        // The grid origin is taken once, 0.05 units below this object along its up axis, together
        // with its forward and right axes; moving the object later does not move the grid.
        p = this.transform.position - this.transform.up * 0.05f;
        f = this.transform.forward;
        r = this.transform.right;

        holder = this.transform.Find("Holder");
        cam = Camera.main;
        camTransform = Camera.main.transform;
        
        // Every object starts from this tight zoom, and PositionIt only ever widens it.
        cam.orthographicSize = 0.1f;



        string directory;
        // Resolves the save and streaming folders, initialises global constants with them, sets
        // the game version, and looks up the build number for that version in BuildLog.json from
        // the streaming folder.
        var AltPathFinderFactory = new SeltaVel.Core.Constants.AltPathFinder("SaveLocation.txt", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
        directory = AltPathFinderFactory.GetSaveLocation(out _);
        var streamingFolder = new SeltaVel.Core.Constants.AltPathFinder("StreamingFolder.txt", Application.streamingAssetsPath);
        var streamingDir = streamingFolder.GetSaveLocation(out _);
        
        
        SeltaVel.Core.Constants.Get.Initialise("From The Depths", directory, streamingDir );
        SeltaVel.Core.Constants.Get.Game.SetVersion(FtdVersion.Major,FtdVersion.Minor,FtdVersion.Subordinate,2,4,0);
        int currentBuild =
            new SeltaVel.Core.ChangeControl.BuildVersion<SeltaVel.Core.ChangeControl
                .V>(SeltaVel.Core.Constants.Get.PermanentPaths.StreamingDir().Append("BuildLog.json")
                .ToString()).GetBuildForVersion(SeltaVel.Core.Constants.Get.Game.GetAsVObjectWithoutBuildNumber());
        SeltaVel.Core.Constants.Get.Game.SetBuild(currentBuild);

        

        // Kicks mod loading and reads the plugin loader and configuration manager instances before
        // any capture starts.
        FtdModAdder.Kick();


        var pluginLoader = PluginLoader.Instance;
        
        
        var configManager = SeltaVel.Modding.Managing.ConfigurationManager.Instance;


        Shader.SetGlobalInt("IgnoreDamageTexture", 1);

    }

    private bool ObjectSelected
    {
        // Setting this property clears the guid whatever value is given; reading it tells whether
        // an object is awaiting capture.
        get => _objectGuid != Guid.Empty;
        set => _objectGuid = Guid.Empty;
    }

    private void Update()
    {
        Debug.Log($"{Screen.width} by {Screen.height}");

        // ReplaceMaterialsWithWhite defaults to true, so by default this runs from the first frame
        // without waiting for the warm-up.
        if (Time.realtimeSinceStartup > WarmUpTimeRequired || ReplaceMaterialsWithWhite)
        {
            
            _vectorLine.Reset();
            // The window is forced to 1000 by 1000 every frame, which fixes the screenshot size.
            Screen.SetResolution(1000,1000, false);
            LengthLine(.5f);
            LengthLine(-.5f);
            
            // Draws one cross line per whole forward step over the object's extents. Example:
            // Neg.z 1 and Pos.z 2 give lines at -1, 0, 1, 2 and 3.
            for (int i = -(int)Neg.z; i <= (int)Pos.z + 1 ; i++)
            {
                WidthLine(i);
            }

            _vectorLine.Render();
            
            
            RunSimulation();
            
            // PositionIt runs a second time in the same frame, so the camera can be nudged twice
            // per frame.
            PositionIt();

        }

    }

    private void LengthLine(float width)
    {
        var borderSize = 0.25f;

        // Runs along the forward axis from 0.25 past the negative extent to 0.25 past Pos.z + 1,
        // offset sideways by width.
        _vectorLine.Line(p - f * (Neg.z + borderSize) + r * width,
            p + f * (Pos.z + 1 + borderSize) + r * width, Color.cyan, 3);
    }

    private void WidthLine(int length)
    {
        var borderSize = 0.6f;

        _vectorLine.Line(p-r*(Neg.x + borderSize) + f * length,
            p  + r * (Pos.x + borderSize) + f * length,
            Color.cyan, 3);
    }

    private void RunSimulation()
    {
        if (!ObjectSelected)
        {
            PickNew();
        }
        else
        {
            // Capture happens only on a frame where PositionIt changed nothing, so the framing is
            // stable when the screenshot is taken.
            if (PositionIt())
            {
                Capture();
                ObjectSelected = false;
            }
        }
    }

    private void Capture()
    {
        
        
        var screenshot =ScreenCapture.CaptureScreenshotAsTexture();
        var pixels = screenshot.GetPixels(0, 0, screenshot.width, screenshot.height);
        

        for (int i = 0; i < pixels.Length; i++)
        {
            // Pure black pixels become fully transparent; this cuts out anything rendered pure
            // black, including black parts of the object itself.
            if (pixels[i].r == 0 && pixels[i].b == 0 && pixels[i].g ==0)
            {
                pixels[i].a = 0;

            }
        }

        screenshot.SetPixels(pixels);

        var empty = new Color(0, 0, 0, 0);

        // Clears a 3-pixel band along the left and right edges here, and along the bottom and top
        // in the next loop.
        for (int i = 0; i < screenshot.height; i++)
        {
            screenshot.SetPixel(screenshot.width-1, i, empty);
            screenshot.SetPixel(screenshot.width-2, i, empty);
            screenshot.SetPixel(screenshot.width-3, i, empty);
            screenshot.SetPixel(0, i, empty);
            screenshot.SetPixel(1, i, empty);
            screenshot.SetPixel(2, i, empty);

        }
        
        for (int i = 0; i < screenshot.width; i++)
        {
            screenshot.SetPixel(i, screenshot.height-1,  empty);
            screenshot.SetPixel(i, screenshot.height-2,  empty);
            screenshot.SetPixel(i, screenshot.height-3,  empty);
            screenshot.SetPixel(i, 0,  empty);
            screenshot.SetPixel(i, 1,  empty);
            screenshot.SetPixel(i, 2,  empty);
        }

        screenshot.Apply();
        
        if (Converter.TryGetValue(_objectGuid, out Guid IndexReplacement))
        {
            File.WriteAllBytes("C://FTDICONS// " +IndexReplacement + ".png", screenshot.EncodeToPNG());
        }
        else
        {
            File.WriteAllBytes("C://FTDICONS// " +_objectGuid + ".png", screenshot.EncodeToPNG());
        }

        // A new screenshot texture is created for each capture and destroyed here, so textures do
        // not pile up over the run.
        Destroy(screenshot);

        
    }
    

    private void PickNew()
    {
        ModificationComponentContainerItem items = Configured.i.Get<ModificationComponentContainerItem>();
        ModificationComponentContainerPrefab prefabs = Configured.i.Get<ModificationComponentContainerPrefab>();
        
        
        // Each pick resets the zoom and camera position and destroys the previous render, so
        // framing starts fresh for every object.
        cam.orthographicSize = 0.1f;
        cam.transform.position = new Vector3(0, 0, 0);
        holder.DestroyChildren();
        _meshFilters.Clear();
        
        if (_prefabNumber < prefabs.ComponentCount)
        {
            // The counter advances even when the object is later skipped, so each prefab and item
            // is tried once; prefabs are exhausted before any item.
            var prefab = prefabs.Components[_prefabNumber++];
            var srts  = prefab.GetPrefab();
            var blueprint = srts.Blueprint;


            Pos = Vector3.zero;
            Neg = Vector3.zero;


            for (int i = 0; i < blueprint.BlockCount; i++)
            {
                // Each blueprint block is built from the item at its block id, then placed and
                // rotated inside the holder.
                var thisObject = items.Components[blueprint.BlockIds[i]];


                var G = thisObject.BuildASimpleRender();
                G.transform.parent = holder;
                
                var pos = (Vector3)blueprint.BLP[i];
                G.transform.localPosition = pos;
                G.transform.localRotation = Quats.IndexToQuaternion(blueprint.BLR[i]);
                _meshFilters.AddRange(G.GetComponentsInChildren<MeshFilter>().ToList());

                // Pos keeps the largest coordinate on each axis and Neg the largest negated one,
                // so both stay zero or above. Example: blocks at x -2 and 3 give Pos.x 3 and Neg.x
                // 2.
                Pos.x = Math.Max(Pos.x, pos.x);
                Pos.y = Math.Max(Pos.y, pos.y);
                Pos.z = Math.Max(Pos.z, pos.z);
                
                Neg.x = Math.Max(Neg.x, -pos.x);
                Neg.y = Math.Max(Neg.y, -pos.y);
                Neg.z = Math.Max(Neg.z, -pos.z);



            }

            // With no meshes, or only meshes of three vertices or fewer, _objectGuid stays empty,
            // so the next frame moves on to the next object.
            if (_meshFilters.Count == 0 || _meshFilters.All((t) => (t.mesh?.vertexCount ?? 0) <= 3))
            {
                //this item is invalid and is not renderable, move along

            }
            else
            {
                _objectGuid = prefab.ComponentId.Guid;
            }
            
        }
        else if (_itemNumber < items.ComponentCount)
        {
            var item = items.Components[_itemNumber++];
            
          // An item is rendered only if it shows in the inventory with a valid tab or variant
          // reference, or if it is a subconstructable active block.
          if (!(item.DisplayOnInventory && item.InventoryTabOrVariantId.IsValidReference) && item.ItemType != enumItemType.subconstructableActiveBlock)
            {
                //this item is invalid and is not renderable, move along
            }
            else
            {
                var G = item.BuildASimpleRender();
                
                G.transform.parent = holder;
                
                G.transform.localPosition = Vector3.zero;
                G.transform.localRotation = Quaternion.identity;
                
                Pos = item.SizeInfo.SizePos;
                Neg = item.SizeInfo.SizeNeg;



                _meshFilters.AddRange(G.GetComponentsInChildren<MeshFilter>().ToList());


                if (ReplaceMaterialsWithWhite)
                {
                    foreach (var renderer in G.GetComponentsInChildren<MeshRenderer>())
                    {
                        // The colour is written onto the shared material, so every renderer using
                        // it turns white.
                        renderer.sharedMaterial = R_Gameplay.BuildMarkerMaterial.Get();
                        renderer.sharedMaterial.color = Color.white;
                    }
                }




                if (_meshFilters.Count == 0 || _meshFilters.All((t) => (t.mesh?.vertexCount ?? 0) <= 3))
                {
                    //this item is invalid and is not renderable, move along
                }
                else
                {
                    _objectGuid = item.ComponentId.Guid;
                }
            }


        }
        else
        {
            // Once every prefab and item has been tried, each further frame only logs this.
            Debug.Log("Done");
        }
        

        Shader.SetGlobalInt("IgnoreDamageTexture", 1);
        
        

    }

    private bool PositionIt()
    {
        if (_meshFilters == null)
        {
            return false;
        }

        var leftx = false;
        var rightx = false;
        var lefty = false;
        var righty = false;

        var WidthLeniancy = .02f;
        // A vertex within 20 pixels of an edge counts as touching that edge.
        var borderMin = 20;
        

        foreach (var filter in _meshFilters)
        {
            var mesh = filter.mesh;
            mesh.GetVertices(verts);

            for (int i = 0; i < verts.Count; i++)
            {
                var pointToScreenSpace = filter.transform.TransformPoint(verts[i]);
                var ScreenPosition = cam.WorldToScreenPoint(pointToScreenSpace);

                if (ScreenPosition.x  < borderMin)
                {
                    leftx = true;
                }
                else if (ScreenPosition.x > Screen.width - borderMin)
                {
                    rightx = true;
                }

                if (ScreenPosition.y  < borderMin)
                {
                    lefty = true;
                }
                else if (ScreenPosition.y > Screen.height - borderMin)
                {
                    righty = true;
                }
            }
        }

        var hasShifted = false;

        // Touching both sides widens the view by 0.01. Touching one side moves the camera 0.02
        // along world x, negative for the low edge and positive for the high edge, and widens the
        // view by 0.001. The y checks below follow the same pattern.
        if (leftx && rightx)
        {
            cam.orthographicSize += 0.01f;
            hasShifted = true;



        }
        else if (leftx)
        {
            Shift(0, -WidthLeniancy);
            cam.orthographicSize += 0.001f;
            hasShifted = true;
        }
        else if (rightx)
        {
            Shift(0, WidthLeniancy);
            cam.orthographicSize += 0.001f;
            hasShifted = true;

        }
        
        if (lefty && righty)
        {
            cam.orthographicSize += 0.01f;
            hasShifted = true;
        }
        else if (lefty)
        {
            Shift(1, -WidthLeniancy);
            cam.orthographicSize += 0.001f;
            hasShifted = true;
        }
        else if (righty)
        {
            Shift(1, WidthLeniancy);
            cam.orthographicSize += 0.001f;
            hasShifted = true;

        }

        // True only when no vertex touched any edge, which is what lets RunSimulation capture.
        return !hasShifted;
    }

    private void Shift(int index, float amount)
    {
        var position = camTransform.position;
        // Index 0 is world x and index 1 is world y of the camera position.
        position[index] += amount;
        camTransform.position = position;
    }
}
