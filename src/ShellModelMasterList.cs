/*
 * Keeps one shared list of shell models, built on first access to Instance, and guards it with
 * LOCK when models are added, cleared or pruned. Each model adds itself to the list when it is
 * built. On a listen server, each new model's part types are then written as ints and sent out
 * through a queued callback and an RPC. ReceiveShell rebuilds a model from such bytes and gives it
 * the sender's id. Twice a second, models that have no shells in play and are no longer being made
 * are deleted and dropped, and a scene change or test teardown clears the whole list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using UnityEngine;

/// <summary>
/// A master list of model-paylowad files that can be referenced
/// by shells to return their characteristics.
/// </summary>
public class ShellModelMasterList
{
    public List<ShellModelPartsAndMesh> Shells { get; private set; }

    private static ShellModelMasterList _instance = null;
    public static ShellModelMasterList Instance
    {
        get
        {
            // Built on first access. TearDown sets this back to null, so the next access makes a
            // fresh list and hooks up the event handlers again.
            return (_instance != null) ? _instance : _instance = new ShellModelMasterList();
        }
    }

    /// <summary>
    /// Public, so other code can lock the same object that Reset, TwiceSecond and RegisterNewModel
    /// use around Shells.
    /// </summary>
    public object LOCK = new object();


    private ShellModelMasterList()
    {
        TestTearDown.RegisterForSingletonTeardown(TeardownPhase.Drop, TearDown);
        Shells = new List<ShellModelPartsAndMesh>();
        GameEvents.SceneChange.RegWithEvent(Reset);
        GameEvents.Twice_Second.RegWithEvent(TwiceSecond);
    }

    /// <summary>
    /// Clears every model, then drops the singleton and unhooks both events so the old instance is
    /// no longer called.
    /// </summary>
    private void TearDown()
    {
        Reset();
        _instance = null;
        GameEvents.SceneChange.UnregWithEvent(Reset);
        GameEvents.Twice_Second.UnregWithEvent(TwiceSecond);
    }

    void Reset()
    {
        lock (LOCK)
        {
            // Each model's mesh is deleted with the default wait of zero before the list forgets
            // the model.
            Shells.ForEach(t => t.Delete());
            Shells.Clear();
        }
    }

    void TwiceSecond(ITimeStep dt)
    {
        lock (LOCK)
        {
            // i holds the live count and shrinks with each removal. The c-- after RemoveAt makes
            // the loop look at the same index again, which now holds the next element. For
            // example, with 3 models and index 1 removed, c goes back to 1 and i becomes 2.
            for (int i = Shells.Count, c = 0; c < i; c++)
            {
                ShellModelPartsAndMesh m = Shells[c];

                // Models that are still being made are kept even when no shells use them, because
                // NoLongerBeingMade must be called first.
                if (m.ShellsInPlay <= 0 && !m.IsBeingMade)
                {
                    // Unlike Reset, deletion here passes a wait of 30 to the mesh.
                    m.Delete(30);
                    Shells.RemoveAt(c--);
                    i--;
                }
            }
        }
    }


    public void RegisterNewModel(ShellModelPartsAndMesh newModel)
    {
        lock (LOCK)
        {
            // Only the add runs under the lock; sharing with clients happens after the lock is
            // released.
            Shells.Add(newModel);
        }

        if (Net.NetworkType == NetworkType.ListenServer)
        {
            (new ClientShareCallback(this)).Enqueue(newModel);
        }
    }


    /// <summary>
    /// Queues a model so that SendShellToClients runs through the callback queue rather than
    /// directly inside RegisterNewModel.
    /// </summary>
    public class ClientShareCallback : CallbackWithObject<ShellModelMasterList, ShellModelPartsAndMesh>
    {
        public ClientShareCallback(ShellModelMasterList obj)
            : base(obj)
        {

        }
        protected override void ApplyTo(ShellModelMasterList obj, ShellModelPartsAndMesh toApply)
        {
            obj.SendShellToClients(toApply);
        }
    }


    /// <summary>
    /// The payload is an int count followed by that many int part types, written by BinaryWriter.
    /// For example, parts of types 3 and 7 give 12 bytes encoding 2, 3, 7.
    /// </summary>
    private void SendShellToClients(ShellModelPartsAndMesh newModel)
    {
        int[] types = newModel.AllParts.Select(t => (int)t.Type).ToArray();
        MemoryStream ms = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(ms);
        writer.Write(types.Length);
        foreach (int type in types)
        {
            writer.Write(type);
        }
        writer.Flush();
        var bytes = ms.ToArray();

        // The lambda captures the bytes together with the model's id and customiser id.
        InstantComs.GetSingleton().SendRpc(new RpcRequest(n => ServerOutgoingRpcs.SendShell(n, bytes, newModel.ModelId, newModel.CustomiserId)));
    }

    public void ReceiveShell(byte[] bytes, ObjectId modelId, int customiserId)
    {
        BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
        int count = reader.ReadInt32();
        // Caps the count at what the buffer can hold. A 12-byte buffer allows (12-4)/4 = 2 ints,
        // so a header of 5 reads only 2, and a negative header reads 0.
        count = Math.Max(0, Math.Min(count, (bytes.Length - sizeof(int)) / sizeof(int)));
        int[] ar = new int[count];
        for (int i = 0; i < count; i++)
        {
            ar[i] = reader.ReadInt32();
        }

        List<ShellModule> allParts = new List<ShellModule>();
        allParts = ar.Select(t => ShellModuleDictionary.Instance.GetModule((ShellModuleType) t)).ToList();
        // The constructor registers the model with this list through RegisterNewModel.
        ShellModelPartsAndMesh newModel = new ShellModelPartsAndMesh(allParts, customiserId);
        // The constructor has registered the model; the host's id replaces the locally generated
        // one so later lookups by id match across machines.
        newModel.ModelId = modelId;
    }

    public ShellModelPartsAndMesh GetShellModel(ObjectId id)
    {
        // Returns null when no model has the id.
        return Shells.FirstOrDefault(t => t.ModelId == id);
    }

    /// <summary>
    /// Builds a ShellModel from the default parameters of each part, in AllParts order.
    /// </summary>
    public ShellModel GetShellFromModel(ObjectId id, float diameter)
    {
        var model = ShellModelMasterList.Instance.GetShellModel(id);
        // Throws if no model has this id, since model is then null.
        ShellModel result = new ShellModel(model, model.AllParts.Select(t => t.DefaultParameters).ToList(), diameter);

        return result;
    }
}
