// Replacement for the framework's TreeSelectorGuiElement, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.FilesAndFolders;
using UnityEngine;

namespace SeltaVel.Ui.TreeSelection
{
	/// <summary>A tree view: it walks folders from a root, lists the files of the open folder and keeps the selected one.</summary>
	public class TreeSelectorGuiElement<TData, TSource> : ITreeSelectorGuiElement
	{
		private readonly TSource _root;

		private readonly Func<TData, string> _dataName;

		private readonly Func<TSource, string> _sourceName;

		private readonly Func<TSource, IEnumerable<TData>> _files;

		private readonly Func<TSource, IEnumerable<TSource>> _folders;

		private readonly Action<List<TData>> _sort;

		private Action<TData> _onSelectionChanged;

		private Action<TSource> _onSourceChanged;

		public readonly List<ITreeSelectorAction> DataActions = new List<ITreeSelectorAction>();

		public readonly List<ITreeSelectorAction> SourceActions = new List<ITreeSelectorAction>();

		public readonly List<TData> Files = new List<TData>();

		public readonly List<TSource> Folders = new List<TSource>();

		// The names of the folders opened from the root down to the open one.
		private readonly List<string> _openPath = new List<string>();

		public bool ScaleTheUi = true;

		public TreeSelectorGuiElement(TSource root, Func<TData, string> dataName, Func<TSource, string> sourceName, Func<TSource, IEnumerable<TData>> files, Func<TSource, IEnumerable<TSource>> folders, Action<List<TData>> sort = null)
		{
			_root = root;
			_dataName = dataName;
			_sourceName = sourceName;
			_files = files;
			_folders = folders;
			_sort = sort;
			CurrentSource = root;
			Refresh();
		}

		public TSource CurrentSource { get; private set; }

		public TData CurrentData { get; private set; }

		public bool HasSelection
		{
			get { return CurrentData != null; }
		}

		/// <summary>The selected file's path from the root: the open folders' names and the file's name, joined by '/'.</summary>
		public string SelectedName
		{
			get
			{
				if (CurrentData == null)
				{
					return "";
				}
				BaseFile file = CurrentData as BaseFile;
				return string.Join("/", _openPath.Concat(new[] { file != null ? file.Name : _dataName(CurrentData) }));
			}
		}

		/// <summary>Reads the files and folders of the open folder again.</summary>
		public void Refresh()
		{
			Files.Clear();
			Folders.Clear();
			if (CurrentSource == null)
			{
				return;
			}
			Files.AddRange(_files(CurrentSource));
			Folders.AddRange(_folders(CurrentSource));
			if (_sort != null)
			{
				_sort(Files);
			}
			if (CurrentData != null && !Files.Contains(CurrentData))
			{
				CurrentData = default(TData);
			}
		}

		public void SetOnSelectionChangedCallback(Action<TData> callback)
		{
			_onSelectionChanged = callback;
		}

		public void SetOnSourceChangedCallback(Action<TSource> callback)
		{
			_onSourceChanged = callback;
		}

		public void Select(TData data)
		{
			CurrentData = data;
			if (_onSelectionChanged != null)
			{
				_onSelectionChanged(data);
			}
		}

		public void ClearSelection()
		{
			CurrentData = default(TData);
		}

		/// <summary>Opens a folder.</summary>
		public void GoTo(TSource source)
		{
			if (EqualityComparer<TSource>.Default.Equals(source, _root))
			{
				_openPath.Clear();
			}
			else if (Folders.Contains(source))
			{
				_openPath.Add(_sourceName(source));
			}
			CurrentSource = source;
			CurrentData = default(TData);
			Refresh();
			if (_onSourceChanged != null)
			{
				_onSourceChanged(source);
			}
		}

		public void GoToRoot()
		{
			GoTo(_root);
		}

		/// <summary>Opens the first sub folder of the open folder that matches.</summary>
		public bool GoToMatchingSub(Func<TSource, bool> match)
		{
			foreach (TSource folder in Folders)
			{
				if (match(folder))
				{
					GoTo(folder);
					return true;
				}
			}
			return false;
		}

		/// <summary>Selects the first file of the open folder that matches.</summary>
		public bool SelectMatching(Func<TData, bool> match)
		{
			foreach (TData file in Files)
			{
				if (match(file))
				{
					Select(file);
					return true;
				}
			}
			return false;
		}

		public bool SelectIfExists(string name)
		{
			return SelectMatching(f => _dataName(f) == name);
		}

		/// <summary>Looks through every folder under the root, opening the folder of the first matching file and selecting it.</summary>
		public bool SearchEverywhere(Func<TData, bool> match)
		{
			Queue<KeyValuePair<TSource, List<string>>> queue = new Queue<KeyValuePair<TSource, List<string>>>();
			queue.Enqueue(new KeyValuePair<TSource, List<string>>(_root, new List<string>()));
			while (queue.Count > 0)
			{
				TSource folder = queue.Peek().Key;
				List<string> path = queue.Dequeue().Value;
				foreach (TData file in _files(folder))
				{
					if (match(file))
					{
						GoTo(folder);
						_openPath.Clear();
						_openPath.AddRange(path);
						Select(file);
						return true;
					}
				}
				foreach (TSource sub in _folders(folder))
				{
					queue.Enqueue(new KeyValuePair<TSource, List<string>>(sub, path.Concat(new[] { _sourceName(sub) }).ToList()));
				}
			}
			return false;
		}

		public string NameOf(TSource source)
		{
			return _sourceName(source);
		}

		/// <summary>Shows the open folder as buttons: the root's when a sub folder is open, each sub folder's (opens it) and
		/// each file's (selects it).</summary>
		public void OnGui(Rect rect)
		{
			OnGui(rect, null);
		}

		/// <summary>As OnGui(rect), and a file clicked is handed to onSelected.</summary>
		public void OnGui(Rect rect, Action<TData> onSelected)
		{
			if (!EqualityComparer<TSource>.Default.Equals(CurrentSource, _root) && GUILayout.Button(_sourceName(_root)))
			{
				GoToRoot();
				return;
			}
			foreach (TSource folder in Folders.ToArray())
			{
				if (GUILayout.Button(_sourceName(folder)))
				{
					GoTo(folder);
					return;
				}
			}
			foreach (TData file in Files.ToArray())
			{
				if (GUILayout.Button(_dataName(file)))
				{
					Select(file);
					if (onSelected != null)
					{
						onSelected(file);
					}
					return;
				}
			}
		}
	}
}
