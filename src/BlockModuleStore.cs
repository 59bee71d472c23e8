using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SeltaVel.Common.Controls;
using SeltaVel.Core.Types;
using SeltaVel.Modding;

/// <summary>
/// Holds the modules of one type and exposes their settings by module index and property index.
/// Out-of-range indices are ignored on set and return false, 0 or default on get.
/// </summary>
public class BlockModuleStore<T> : IBlockStore
where T : IModule
{
    public List<T> Modules = new List<T>();
    /// <summary>
    /// Each list entry is one property; the position in the list is the property index used by the
    /// Get and Set methods.
    /// </summary>
    public List<Func<T, bool>> fnGetBoolLogicList = new List<Func<T, bool>>();
    public List<Action<T, bool>> fnSetBoolLogicList = new List<Action<T, bool>>();
    public List<Func<T, float>> fnGetFloatLogicList = new List<Func<T, float>>();
    public List<Action<T, float>> fnSetFloatLogicList = new List<Action<T, float>>();
    /// <summary>
    /// Single int accessors kept apart from the indexed lists. The indexed int methods do not use
    /// them.
    /// </summary>
    public Func<T, int> fnGetIntLogic = b => 0;
    public Action<T, int> fnSetIntLogic = (t, b) => { };
    public List<Func<T, int>> fnGetIntLogicList = new List<Func<T, int>>();
    public List<Action<T, int>> fnSetIntLogicList = new List<Action<T, int>>();

    /// <summary>
    /// A simple count of modules in the store.
    /// </summary>
    public int Count { get { return Modules.Count; } }

    public void CleanUp()
    {
        Modules.Clear();
        fnGetBoolLogicList.Clear();
        fnSetBoolLogicList.Clear();
        fnGetFloatLogicList.Clear();
        fnSetFloatLogicList.Clear();
        // These two are set to null rather than emptied, so calling them after CleanUp throws.
        fnGetIntLogic = null;
        fnSetIntLogic = null;
        fnGetIntLogicList.Clear();
        fnSetIntLogicList.Clear();
    }

    /// <summary>
    /// Adds a module to the block store list, if it is not already in there.
    /// </summary>
    /// <param name="newBlock">the new block</param>
    public void Add(T newBlock)
    {
        // Duplicates are refused, so indices stay one per module.
        if (Modules.Contains(newBlock)) return;
        Modules.Add(newBlock);
    }

    /// <summary>
    /// Removes a module from the block store.
    /// </summary>
    /// <param name="oldBlock">the old block</param>
    public void Remove(T oldBlock)
    {
        if (!Modules.Contains(oldBlock)) return;
        Modules.Remove(oldBlock);
    }
    #region Bool Logic
    /// <summary>
    /// Writes property 0 only.
    /// </summary>
    public void SetBoolLogic(int index, bool b)
    {
        SetBoolLogic(index, 0, b);
    }

    public void SetBoolLogic(int index, int propertyIndex1, bool value1)
    {
        // A negative index applies the value to every module. For an empty store nothing happens.
        if (index < 0)//all modules in the block store, this is done by the map
        {
            foreach (T B in Modules)
            {
                SetBoolLogic(B, propertyIndex1, value1);
            }
        }
        else
        {
            // An index past the end is dropped silently rather than throwing.
            if (Count <= index)
            {
                return;//break out, only update when new block exists
            }
            T B = Modules[index];
            SetBoolLogic(B, propertyIndex1, value1);
        }
    }

    public void SetBoolLogic(int index, int propertyIndex1, bool value1, int propertyIndex2, bool value2)
    {

        if (index < 0)//all modules in the block store, this is done by the map
        {
            foreach (T B in Modules)
            {
                // Properties are written in argument order, so if two indices match the last value
                // wins.
                SetBoolLogic(B, propertyIndex1, value1);
                SetBoolLogic(B, propertyIndex2, value2);
            }
        }
        else
        {
            if (Count <= index)
            {
                return;//break out, only update when new block exists
            }
            T B = Modules[index];
            SetBoolLogic(B, propertyIndex1, value1);
            SetBoolLogic(B, propertyIndex2, value2);
        }
    }

    public void SetBoolLogic(int index, int propertyIndex1, bool value1, int propertyIndex2, bool value2, int propertyIndex3, bool value3)
    {

        if (index < 0)//all modules in the block store, this is done by the map
        {
            foreach (T B in Modules)
            {
                SetBoolLogic(B, propertyIndex1, value1);
                SetBoolLogic(B, propertyIndex2, value2);
                SetBoolLogic(B, propertyIndex3, value3);
            }
        }
        else
        {
            if (Count <= index)
            {
                return;//break out, only update when new block exists
            }
            T B = Modules[index];
            SetBoolLogic(B, propertyIndex1, value1);
            SetBoolLogic(B, propertyIndex2, value2);
            SetBoolLogic(B, propertyIndex3, value3);
        }
    }

    private void SetBoolLogic(T B, int propertyIndex, bool value)
    {
        // An unknown property index is ignored for every module.
        if (propertyIndex < 0 || propertyIndex >= fnSetBoolLogicList.Count)
        {
            return;
        }
        fnSetBoolLogicList[propertyIndex](B, value);
    }

    public bool GetBoolLogic(int i)
    {
        return GetBoolLogic(i, 0);
    }

    public bool GetBoolLogic(int i, int propertyIndex)
    {
        // Negative or out-of-range module indices read as false; the negative index never means
        // all modules on reads.
        if (i >= 0 && Count > i)
        {
            T B = Modules[i];
            return GetBoolLogic(B, propertyIndex);
        }
        return false;
    }

    private bool GetBoolLogic(T b, int propertyIndex)
    {
        if (propertyIndex >= 0 && propertyIndex < fnGetBoolLogicList.Count)
        {
            return fnGetBoolLogicList[propertyIndex](b);
        }
        return false;
    }
    #endregion
    #region Float Logic
    public void SetFloatLogic(int index, float b)
    {
        SetFloatLogic(index, 0, b);
    }

    public void SetFloatLogic(int index, int propertyIndex1, float value1)
    {
        if (index < 0)//all modules in the block store, this is done by the map
        {
            foreach (T B in Modules)
            {
                // This bound check repeats the one inside the private setter. It only skips the
                // per-module call when the index is bad.
                if (propertyIndex1 >= 0 && propertyIndex1 < fnSetFloatLogicList.Count)//should be in bounds always
                {
                    SetFloatLogic(B, propertyIndex1, value1);
                }
            }
        }
        else
        {
            if (Count <= index)
            {
                return;//break out, only update when new block exists
            }
            T B = Modules[index];
            SetFloatLogic(B, propertyIndex1, value1);
        }
    }

    public void SetFloatLogic(int index, int propertyIndex1, float value1, int propertyIndex2, float value2)
    {
        if (index < 0)//all modules in the block store, this is done by the map
        {
            foreach (T B in Modules)
            {
                SetFloatLogic(B, propertyIndex1, value1);
                SetFloatLogic(B, propertyIndex2, value2);
            }
        }
        else
        {
            if (Count <= index)
            {
                return;//break out, only update when new block exists
            }
            T B = Modules[index];
            SetFloatLogic(B, propertyIndex1, value1);
            SetFloatLogic(B, propertyIndex2, value2);
        }
    }

    public void SetFloatLogic(int index, int propertyIndex1, float value1, int propertyIndex2, float value2, int propertyIndex3, float value3)
    {
        if (index < 0)//all modules in the block store, this is done by the map
        {
            foreach (T B in Modules)
            {
                SetFloatLogic(B, propertyIndex1, value1);
                SetFloatLogic(B, propertyIndex2, value2);
                SetFloatLogic(B, propertyIndex3, value3);
            }
        }
        else
        {
            if (Count <= index)
            {
                return;//break out, only update when new block exists
            }
            T B = Modules[index];
            SetFloatLogic(B, propertyIndex1, value1);
            SetFloatLogic(B, propertyIndex2, value2);
            SetFloatLogic(B, propertyIndex3, value3);
        }
    }

    private void SetFloatLogic(T B, int propertyIndex, float value)
    {
        // NaN is dropped before reaching any setter, so a module keeps its previous value.
        // Infinity still passes through.
        if (float.IsNaN(value))//Nan protection
        {
            return;
        }
        if (propertyIndex < 0 || propertyIndex >= fnSetFloatLogicList.Count)
        {
            return;
        }
        fnSetFloatLogicList[propertyIndex](B, value);
    }

    public float GetFloatLogic(int i)
    {
        return GetFloatLogic(i, 0);
    }

    public float GetFloatLogic(int i, int propertyIndex)
    {
        if (i >= 0 && Count > i)
        {
            T B = Modules[i];
            return GetFloatLogic(B, propertyIndex);
        }
        return 0f;
    }

    private float GetFloatLogic(T b, int propertyIndex)
    {
        if (propertyIndex >= 0 && propertyIndex < fnGetFloatLogicList.Count)
        {
            return fnGetFloatLogicList[propertyIndex](b);
        }
        return 0f;
    }
    #endregion
    #region Int Logic
    public void SetIntLogic(int index, int b)
    {
        SetIntLogic(index, 0, b);
    }

    public void SetIntLogic(int index, int propertyIndex1, int value1)
    {
        if (index < 0)//all modules in the block store, this is done by the map
        {
            foreach (T B in Modules)
            {
                if (propertyIndex1 >= 0 && propertyIndex1 < fnSetIntLogicList.Count)//should be in bounds always
                {
                    SetIntLogic(B, propertyIndex1, value1);
                }
            }
        }
        else
        {
            if (Count <= index)
            {
                return;//break out, only update when new block exists
            }
            T B = Modules[index];
            SetIntLogic(B, propertyIndex1, value1);
        }
    }

    public void SetIntLogic(int index, int propertyIndex1, int value1, int propertyIndex2, int value2)
    {
        if (index < 0)//all modules in the block store, this is done by the map
        {
            foreach (T B in Modules)
            {
                SetIntLogic(B, propertyIndex1, value1);
                SetIntLogic(B, propertyIndex2, value2);
            }
        }
        else
        {
            if (Count <= index)
            {
                return;//break out, only update when new block exists
            }
            T B = Modules[index];
            SetIntLogic(B, propertyIndex1, value1);
            SetIntLogic(B, propertyIndex2, value2);
        }
    }

    public void SetIntLogic(int index, int propertyIndex1, int value1, int propertyIndex2, int value2, int propertyIndex3, int value3)
    {
        if (index < 0)//all modules in the block store, this is done by the map
        {
            foreach (T B in Modules)
            {
                SetIntLogic(B, propertyIndex1, value1);
                SetIntLogic(B, propertyIndex2, value2);
                SetIntLogic(B, propertyIndex3, value3);
            }
        }
        else
        {
            if (Count <= index)
            {
                return;//break out, only update when new block exists
            }
            T B = Modules[index];
            SetIntLogic(B, propertyIndex1, value1);
            SetIntLogic(B, propertyIndex2, value2);
            SetIntLogic(B, propertyIndex3, value3);
        }
    }

    private void SetIntLogic(T B, int propertyIndex, int value)
    {
        if (propertyIndex < 0 || propertyIndex >= fnSetIntLogicList.Count)
        {
            return;
        }
        fnSetIntLogicList[propertyIndex](B, value);
    }

    public int GetIntLogic(int i)
    {
        return GetIntLogic(i, 0);
    }

    public int GetIntLogic(int i, int propertyIndex)
    {
        if (i >= 0 && Count > i)
        {
            T B = Modules[i];
            return GetIntLogic(B, propertyIndex);
        }
        return 0;
    }

    private int GetIntLogic(T b, int propertyIndex)
    {
        if (propertyIndex >= 0 && propertyIndex < fnGetIntLogicList.Count)
        {
            return fnGetIntLogicList[propertyIndex](b);
        }
        return 0;
    }
    #endregion
    public Block GetBlockAsBlock(int i)
    {
        if (i >= 0 && Count > i)
        {
            // The cast assumes the module's user is a Block; any other user type throws.
            return (Block)Modules[i].User;
        }
        return null;
    }

    public Vector3i GetLocalPosition(int i)
    {
        if (i >= 0 && Count > i)
        {
            return Modules[i].User.LocalPosition;
        }
        return Vector3i.zero;
    }

    public T GetBlock(int i)
    {
        if (i >= 0 && Count > i)
        {
            return Modules[i];
        }
        // For reference module types an out-of-range index returns null, so callers must check.
        return default(T);
    }
}
