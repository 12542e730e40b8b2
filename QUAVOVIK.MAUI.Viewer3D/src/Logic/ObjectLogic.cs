/*
 * Keeps the in-memory list of shapes in insertion order, which SceneLogic changes alongside each
 * script it sends to the page.
 */
using QUAVOVIK.MAUI.Viewer3D.Models;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace QUAVOVIK.MAUI.Viewer3D.Logic
{
    public class ObjectLogic
    {
        public readonly List<Shape3D> _objects3D;

        public ObjectLogic()
        {
            this._objects3D = new List<Shape3D>();
        }

        public void AddObject(Shape3D shape)
        {
            this._objects3D.Add(shape);
        }

        public void RemoveObject(Shape3D shape)
        {
            // Shape3D does not override Equals, so this removes the first entry that is the same
            // instance; an absent shape is ignored.
            this._objects3D.Remove(shape);
        }

        public Shape3D GetObjectById(string id)
        {
            // Returns null when no shape has the id; if ids repeat, the first added wins.
            return _objects3D.FirstOrDefault(obj => obj.Id == id);
        }

        public List<Shape3D> GetAllObjects()
        {
            // Returns the live list, not a copy, so callers see later changes.
            return _objects3D;
        }

        public void ClearAllObjects()
        {
            _objects3D.Clear();
        }
    }
}
