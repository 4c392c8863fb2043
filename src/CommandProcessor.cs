/*
 * Keeps an undo history of up to five graphic commands on a stack. Execute records a command
 * before running it under a wait cursor, and Undo pops the newest command and reverses it.
 * HasItemsChanged is raised after every push, pop or clear.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace MinoTia.Imaging
{
	/// <summary>
	/// Summary description for CommandProcessor.
	/// </summary>
	public class CommandProcessor
	{
		private Stack _st = new Stack(MAX_UNDO_LEVEL);
		private const int MAX_UNDO_LEVEL = 5;

		public bool HasItems
		{
			get
			{
				return _st.Count > 0;
			}
		}

		public EventHandler HasItemsChanged;

		public EventHandler CommandExecuted;


		public void Reset()
		{
			_st.Clear();

			if (this.HasItemsChanged != null)
				this.HasItemsChanged(this, EventArgs.Empty);
		}

		public void Execute(IGraphicCommand cmd)
		{
			Cursor cur = Cursor.Current;
			try
			{
				//For overflow
				if (_st.Count == MAX_UNDO_LEVEL)
				{
					// A full stack drops only its oldest command, so the last MAX_UNDO_LEVEL
					// commands stay undoable. ToArray lists the newest first.
					object[] held = _st.ToArray();
					_st.Clear();
					for (int i = held.Length - 2; i >= 0; i--)
						_st.Push(held[i]);
				}

				// The command is pushed before it runs, so if Execute throws it still stays
				// undoable; the exception is swallowed and CommandExecuted is not raised.
				_st.Push(cmd);

				if (this.HasItemsChanged != null)
					this.HasItemsChanged(this, EventArgs.Empty);

				Cursor.Current = Cursors.WaitCursor;

				cmd.Execute();

				if (this.CommandExecuted != null)
					this.CommandExecuted(this, EventArgs.Empty);
			}
			catch
			{

			}
			finally
			{
				Cursor.Current = cur;
			}
		}	

		public void Undo()
		{
			// Undo on an empty stack does nothing.
			if (_st.Count > 0)
			{
				IGraphicCommand cmd = (IGraphicCommand)_st.Pop();

				if (this.HasItemsChanged != null)
					this.HasItemsChanged(this, EventArgs.Empty);

				cmd.Undo();
			}
		}

	}
}
