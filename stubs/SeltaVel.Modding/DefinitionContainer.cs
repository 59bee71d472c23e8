// Replacement for the framework's containers of simple mod definitions, written from their callers.
namespace SeltaVel.Modding
{
	/// <summary>
	/// A container of one kind of definition that needs nothing beyond loading: materials, objects,
	/// meshes, sounds... The folder name and file extension are given when it is made.
	/// </summary>
	public class DefinitionContainer<T> : AbstractContainer<T> where T : ModComponentAbstract, new()
	{
		private readonly string _dirName;
		private readonly string _fileExtension;

		public DefinitionContainer(string directoryWithTrailingSlash, string dirName, string fileExtension)
			: base(directoryWithTrailingSlash)
		{
			_dirName = dirName;
			_fileExtension = fileExtension;
		}

		protected override string DirName
		{
			get { return _dirName; }
		}

		protected override string FileExtension
		{
			get { return _fileExtension; }
		}

		public override IModComponent AddNew()
		{
			T component = new T();
			component.ModDirectoryWithSlash = ModDirectoryWithSlash;
			AddComponent(component);
			return component;
		}
	}
}
