/*
 * Keeps a construct's decorations in two structures: the DecorationManager in Packets, which owns
 * every decoration package and receives multiplayer synchronisation, and _decorationArray, an
 * index from each local voxel to the decorations tethered there. The create, load, sync and delete
 * paths here update both, so lookups by position match Packets.Packages. Creating a decoration is
 * refused, with a failure sound, when the construct or the target voxel is at its cap. When a
 * block is moved or goes to or from storage, the decorations indexed on any cell it occupies are
 * redrawn.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns.Colors;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Modding;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Decorations
{
  [ConstructModuleAttribute( typeof( IDecorations ), typeof( IDecorationsRestricted ) )]
  public class AllConstructDecorations : AllConstructModule, IDecorations, IDecorationsRestricted
  {
    /// <summary>
    /// Keyed by tether point. A list is created for the first decoration at a voxel, and the entry
    /// is removed when its list empties, so an entry that exists always holds at least one
    /// decoration.
    /// </summary>
    private ThreeDDictionary<List<Decoration>> _decorationArray = new ThreeDDictionary<List<Decoration>>( 128 );
    /// <summary>
    /// Most decorations one voxel may hold; checked by NewDecoration, CanAddHere and
    /// ShiftDecoration. It is static, so a change applies to every construct.
    /// </summary>
    public static int _limitPerVoxel = 32;
    /// <summary>
    /// Cap on all packages in one construct, compared against DecorationCount before anything is
    /// created.
    /// </summary>
    public static int _limitPerPacketManager = 5000;

    public DecorationManager Packets { get; set; } =
      new DecorationManager( 100000, 0 );

    public AllConstructDecorations( AllConstruct construct )
      : base( construct )
    {
      // These callbacks keep the position index in step when remote changes add or remove
      // packages.
      Packets.OnMultiplayerChangesSynched = new Action( OnMultiplayerChanges );
      Packets.OnMultiplayerSynchHasRemovedAPackage = new Action<Decoration>( OnMultiplayerHasRemovedAPackage );
    }

    /// <summary>
    /// The null-conditional chain skips the chunk removal when the decoration has no chunk data,
    /// but the index entry is still removed.
    /// </summary>
    private void OnMultiplayerHasRemovedAPackage( Decoration decoration )
    {
      decoration.ChunkStuff?.CM?.RemoveBlock( ( IRenderableInChunk ) decoration );

      Vector3i tetherPoint = decoration.TetherPoint.Us;
      RemoveFromPositionList( decoration, tetherPoint );
    }

    /// <summary>
    /// Packages that arrived through sync are uninitialised; they get initialised at their own
    /// tether point and indexed. Initialised packages are skipped, so nothing is indexed twice.
    /// </summary>
    private void OnMultiplayerChanges()
    {
      foreach ( Decoration package in Packets.Packages )
      {
        if ( package.NotInitialised )
        {
          Vector3i tetherPoint = package.TetherPoint.Us;
          package.Initialise( _construct, tetherPoint );
          AddToPositionList( package, tetherPoint );
        }
      }
    }

    private void AddToPositionList( Decoration decoration, Vector3i position )
    {
      if ( !_decorationArray.TryRead( position.x, position.y, position.z, out List<Decoration> list ) )
      {
        list = new List<Decoration>();
        _decorationArray.Write( position, list );
      }

      list.Add( decoration );
    }

    private int CountInPosition( Vector3i position )
    {
      return _decorationArray.TryRead( position.x, position.y, position.z, out List<Decoration> list )
        ? list.Count
        : 0;
    }

    /// <summary>
    /// Does nothing if the voxel has no entry. Removing the last decoration drops the whole entry,
    /// which AreDecorationsHere depends on.
    /// </summary>
    private void RemoveFromPositionList( Decoration decoration, Vector3i position )
    {
      if ( !_decorationArray.TryRead( position.x, position.y, position.z, out List<Decoration> list ) )
        return;
      list.Remove( decoration );
      if ( list.Count != 0 )
        return;
      _decorationArray.RemoveAt( position );
    }

    protected override void CleanUp( CleanUpPhase phase )
    {
    }

    public override ulong UniqueSetId => 291231;

    /// <summary>
    /// An occupied voxel opens the editor on its existing list. An empty voxel opens it with a null
    /// list only if CanAddHere passes; otherwise nothing happens.
    /// </summary>
    public void AddOrEditDecorations( Vector3i position )
    {
      List<Decoration> list;
      if ( this._decorationArray.TryRead( position.x, position.y, position.z, out list ) )
      {
        new MultiDecorationEditor(
            new DecorationsSubject( ( ( AllConstructDecorations ) this ), position, list ) )
          .ActivateGui( GuiActivateType.Space );
      }
      else if ( this.CanAddHere( position ) )
      {
        new MultiDecorationEditor( new DecorationsSubject( ( ( AllConstructDecorations ) this ), position, ( List<Decoration> ) null ) )
          .ActivateGui( GuiActivateType.Space );
      }
    }

    /// <summary>
    /// Three checks run in order, and each failure plays the failure sound and returns null:
    /// construct total at its cap, no block at the position (unless force), voxel at its cap. For
    /// example, at 5000 decorations this returns null even with force set.
    /// </summary>
    public Decoration NewDecoration( Vector3i position, bool force = false )
    {
      if ( DecorationCount >= AllConstructDecorations._limitPerPacketManager )
      {
        GUISoundManager.GetSingleton().PlayFailure();
        return ( Decoration ) null;
      }
      // Because of the non-short-circuit |, the block lookup runs even when force is true. Force
      // only lets the decoration go on an empty cell.
      if ( !( this._construct.AllBasics.GetBlockViaLocalPosition( position ) != ( Block ) null | force ) )
      {
        GUISoundManager.GetSingleton().PlayFailure();
        return ( Decoration ) null;
      }

      if ( CountInPosition( position ) >= AllConstructDecorations._limitPerVoxel )
      {
        GUISoundManager.GetSingleton().PlayFailure();
        return ( Decoration ) null;
      }

      var decoration = new Decoration();
      // Initialised before it is registered and rendered, so the manager and the chunk system
      // receive a decoration that already knows its construct and position.
      decoration.Initialise( this._construct, position );
      Packets.NewPackage( decoration );
      _construct.Chunks.RenderableAdded( ( IRenderableInChunk ) decoration );
      decoration.Changed();
      AddToPositionList( decoration, position );
      GUISoundManager.GetSingleton().PlayBeep();
      return decoration;
    }

    public int DecorationCount => this.Packets.Packages.Count;

    /// <summary>
    /// Saved packages come back uninitialised; the same initialise-and-index step as after a
    /// multiplayer sync rebuilds the position index.
    /// </summary>
    public override void ByteDataLoaded()
    {
      foreach ( Decoration package in Packets.Packages )
      {
        if ( package.NotInitialised )
        {
          Vector3i tetherPoint = package.TetherPoint.Us;
          package.Initialise( _construct, tetherPoint );
          AddToPositionList( package, tetherPoint );
        }
      }
    }

    public override void BlockAdded( Block block, Added addType )
    {
      // With no decorations there is nothing to redraw.
      if ( Packets.Packages.Count == 0 )
      {
        return;
      }
      else if ( addType == Added.Moved )
      {
        // Only Moved and FromStorage additions redraw; every other add type is ignored.
        this.TriggerRedrawForBlock( block );
      }
      else
      {
        if ( addType != Added.FromStorage )
          return;
        this.TriggerRedrawForBlock( block );
      }
    }

    public override void BlockRemoved( Block block, Removed removeType )
    {
      if ( Packets.Packages.Count == 0 )
      {
        return;
      }
      else if ( removeType == Removed.ToStorage )
      {
        // Only ToStorage and Moved removals redraw; every other removal type is ignored.
        this.TriggerRedrawForBlock( block );
      }
      else
      {
        if ( removeType != Removed.Moved )
          return;
        this.TriggerRedrawForBlock( block );
      }
    }

    private void TriggerRedrawForBlock( Block b )
    {
      // A single-cell block needs only its LocalPosition. A larger block visits every occupied
      // cell, so decorations tethered to any part of it are redrawn.
      if ( b.item.SizeInfo.ArrayPositionsUsed == 1 )
      {
        this.TriggerRedrawForPosition( b.LocalPosition );
      }
      else
      {
        foreach ( Vector3i localPosition in b.LocalPositions )
          this.TriggerRedrawForPosition( localPosition );
      }
    }

    private void TriggerRedrawForPosition( Vector3i lp )
    {
      if ( !_decorationArray.TryRead( lp.x, lp.y, lp.z, out List<Decoration> list ) )
        return;
      foreach ( var decoration in list )
      {
        decoration.Redraw();
      }
    }

    /// <summary>
    /// Scans every package rather than the index. It matches decorations tethered at localPosition
    /// and, when includeBlock is set and a block is there, also decorations whose GetBlock reports
    /// that same block, such as ones on other cells of a multi-cell block.
    /// </summary>
    public void LocateMeshContour( Vector3i localPosition, bool includeBlock )
    {
      Block blockViaLocalPosition = this._construct.AllBasics.GetBlockViaLocalPosition( localPosition );
      foreach ( Decoration package in Packets.Packages )
      {
        if ( ( Vector3i ) package.TetherPoint == localPosition )
        {
          package.LocateMeshContour();
        }
        else if ( includeBlock && !( blockViaLocalPosition == ( Block ) null ) )
        {
          Block block;
          if ( package.GetBlock( out block ) )
          {
            if ( block == blockViaLocalPosition )
              package.LocateMeshContour();
          }
        }
      }
    }

    public bool GetDecorations( Vector3i localPosition, out List<Decoration> list )
    {
      return this._decorationArray.TryRead( localPosition.x, localPosition.y, localPosition.z, out list );
    }

    public void DeleteDecoration( Decoration decoration )
    {
      // Unindexes the decoration at its current tether point before the manager drops the package.
      Vector3i tetherPoint = decoration.TetherPoint.Us;
      RemoveFromPositionList( decoration, tetherPoint );
      Packets.RemovePackage( decoration );
    }

    public bool AreDecorationsHere( Vector3i lp )
    {
      // An entry is non-null only when at least one decoration is there, because empty lists are
      // removed.
      return _decorationArray.Read( lp ) != null;
    }

    public IEnumerable<Decoration> DecorationList => Packets.Packages;

    /// <summary>
    /// Repeats NewDecoration's three checks without force and without playing a sound. For example,
    /// a voxel that already holds 32 decorations returns false.
    /// </summary>
    public bool CanAddHere( Vector3i point )
    {
      var countHere = CountInPosition( point );
      return _construct.AllBasics.GetBlockViaLocalPosition( point ) != null && countHere < _limitPerVoxel &&
             DecorationCount < _limitPerPacketManager;
    }

    /// <summary>
    /// Moves only the index entry; the decoration's tether point is not changed here. Equal points
    /// return early.
    /// </summary>
    public void ShiftTheDecoration( Decoration decoration, Vector3i newPoint, Vector3i oldPoint )
    {
      if ( newPoint == oldPoint )
        return;
      RemoveFromPositionList( decoration, oldPoint );
      AddToPositionList( decoration, newPoint );
    }

    public void RemoveDecorationsHere( Vector3i localPosition )
    {
      if ( !_decorationArray.TryRead( localPosition.x, localPosition.y, localPosition.z, out List<Decoration> list ) )
        return;
      // The check below expects Delete to remove each decoration from this same list, so the loop
      // walks a copy and never changes the list it is enumerating.
      var snapshot = new List<Decoration>( ( IEnumerable<Decoration> ) list );
      foreach ( Decoration decoration in snapshot )
        decoration.Delete();
      if ( list.Count == 0 )
        return;
      AdvLogger.LogError( "Why is list not empty now?" );
    }

    /// <summary>
    /// Refuses when the destination voxel already holds _limitPerVoxel decorations, counted through
    /// the decoration's own OurManager. Otherwise it moves TetherPoint.Us by shift and returns
    /// true.
    /// </summary>
    public bool ShiftDecoration( Decoration decoration, Vector3i shift )
    {
      Vector3i newTetherPoint = decoration.TetherPoint.Us + shift;
      if ( decoration.OurManager.CountInPosition( newTetherPoint ) >= AllConstructDecorations._limitPerVoxel )
        return false;
      decoration.TetherPoint.Us += shift;
      return true;
    }
  }
}
