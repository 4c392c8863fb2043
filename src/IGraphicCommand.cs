namespace MinoTia.Imaging
{
	/// <summary>
	/// An edit that the CommandProcessor runs and can take back.
	/// </summary>
	public interface IGraphicCommand
	{
		void Execute();
		void Undo();
	}
}
