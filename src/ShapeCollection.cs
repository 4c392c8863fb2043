/*
 * Holds shapes in a CollectionBase and raises ShapeCollectionChanged after each change. Add and
 * Remove write to InnerList directly and raise the event themselves. Clear and the IList insert,
 * remove and set paths reach the base completion hooks, which raise it instead. The indexer
 * returns null rather than throwing for an out-of-range index, Contains returns false for any
 * non-Shape, and Draw paints the shapes in list order.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace MinoTia.Imaging
{
    public class ShapeCollection : System.Collections.CollectionBase
    {
        public event System.EventHandler ShapeCollectionChanged;

        public ShapeCollection() : base()
        {
        }

        public int Add(Shape shape)
        {
            // InnerList.Add skips OnInsert and OnInsertComplete, so the event is raised
            // explicitly; the return is the new item's index.
            int idx = this.InnerList.Add(shape);
            OnShapeCollectionChanged();
            return idx;
        }

        public Shape this[int index]
        {
            get
            {
                // Example: with 3 shapes, index 3 or -1 yields null.
                if(index>-1 && index < this.InnerList.Count) return this.InnerList[index] as Shape;
                return null;
            }
        }

        public bool Contains(object shape)
        {
            if(shape is Shape) return this.InnerList.Contains(shape);
            return false;
        }

        protected void OnShapeCollectionChanged()
        {
            if(ShapeCollectionChanged != null)
            {
                ShapeCollectionChanged(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Removing straight from InnerList skips OnRemoveComplete, so the event is raised here.
        /// </summary>
        public void Remove(Shape shape)
        {
            this.InnerList.Remove(shape);
            OnShapeCollectionChanged();
        }

        public void Draw(Graphics g)
        {
            Shape sp;
            // Items come out in list order, so later shapes are painted over earlier ones.
            foreach(Object item in this)
            {
                sp = (Shape) item;
                sp.Draw(g);
            }
        }
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            OnShapeCollectionChanged();
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            OnShapeCollectionChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnShapeCollectionChanged();
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            OnShapeCollectionChanged();
        }
    }
}
