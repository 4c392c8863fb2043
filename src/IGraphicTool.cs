using System.Drawing;

namespace MinoTia.Imaging
{
	/// <summary>
	/// A mouse tool that runs on an IGraphicSurface between StartTool and EndTool.
	/// </summary>
	public interface IGraphicTool
	{
		void Apply(CommandProcessor cp);
		void Draw(Graphics g);
		void StartTool();
		void EndTool();
		Rectangle SelectionBounds { get; }
	}
}
