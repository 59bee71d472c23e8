/*
 * Exports the meshes of a main construct and every construct below it to one text STL file in the
 * profile root directory. AddFromConstruct gathers each construct's chunk mesh filters plus the
 * MeshFilter of each carried object that has one. The main construct is gathered first, then each
 * other construct in the list.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Serialisation;
using UnityEngine;

public static class FtDStlWrapper
{
  public static void CreateStl(MainConstruct C)
  {
    // The name is the blueprint name plus a 12-hour timestamp with AM/PM, so exports made in
    // different seconds get different files.
    string path = Constants.Get.ProfilePaths.ProfileRootDir().Append(C.GetBlueprintName()).ToString() + string.Format("text-{0:yyyy-MM-dd_hh-mm-ss-tt}.stl", DateTime.Now);
    List<MeshFilter> meshFilters = new List<MeshFilter>();
    FtDStlWrapper.AddFromConstruct(C, meshFilters);
    List<AllConstruct> allConstructList = new List<AllConstruct>();
    // The list includes the main construct itself, and the main construct was already added above,
    // so it is skipped here.
    C.AllBasicsRestricted.GetAllConstructsBelowUsAndIncludingUs(allConstructList);
    allConstructList.ForEach(t =>
    {
      if (!object.ReferenceEquals(t, C))
        FtDStlWrapper.AddFromConstruct(t, meshFilters);
    });
    STL.ExportText(meshFilters.ToArray(), path);
  }

  private static void AddFromConstruct(AllConstruct C, List<MeshFilter> meshFilters)
  {
    meshFilters.AddRange(C.Chunks.GetAllFilters());
    foreach (ICarriedObjectReference carriedObjectReference in C.CarriedObjects.Objects)
    {
      MeshFilter component = carriedObjectReference.ObjectItself.GetComponent<MeshFilter>();
      if (component != null)
        meshFilters.Add(component);
    }
  }
}
