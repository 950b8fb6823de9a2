// A plain stand-in for Revit's API (Autodesk.Revit.DB): Revit is the host program and no registry
// serves it. It holds only what the add-in calls, and the least needed to make a model for it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory { OST_IOSDetailGroups, OST_Lines }
    public enum ViewType { FloorPlan, Section, Legend }
    public enum GraphicsStyleType { Projection }

    public class ElementId
    {
        public ElementId(long value) { Value = value; }
        public long Value { get; }
        public override bool Equals(object obj) => obj is ElementId other && other.Value == Value;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
    }

    public class Document
    {
        readonly List<Element> elements = new List<Element>();
        public Settings Settings { get; } = new Settings();
        public bool IsModifiable { get; internal set; }

        // Stand-in only: puts an element into the document under a new id.
        public T Add<T>(T element) where T : Element
        {
            element.Id = new ElementId(elements.Count + 1);
            element.Document = this;
            elements.Add(element);
            return element;
        }

        public Element GetElement(ElementId id) => elements.FirstOrDefault(e => e.Id.Equals(id));
        internal IEnumerable<Element> Elements => elements;
        /// <summary>
        /// Empty here; Revit's Regenerate updates the model's derived data, such as geometry, after
        /// changes.
        /// </summary>
        public void Regenerate() { }

        internal void CheckModifiable()
        {
            if (!IsModifiable) throw new InvalidOperationException("The document is modified outside a transaction.");
        }
    }

    public class Settings
    {
        public Categories Categories { get; } = new Categories();
    }

    public class Categories
    {
        readonly Dictionary<BuiltInCategory, Category> items = new Dictionary<BuiltInCategory, Category>();

        public Category get_Item(BuiltInCategory categoryId)
        {
            if (!items.ContainsKey(categoryId)) items[categoryId] = new Category { BuiltInCategory = categoryId, Name = categoryId.ToString() };
            return items[categoryId];
        }

        public Category NewSubcategory(Category parentCategory, string name)
        {
            var subcategory = new Category { BuiltInCategory = parentCategory.BuiltInCategory, Name = name };
            parentCategory.SubCategories.Add(subcategory);
            return subcategory;
        }
    }

    public class Category
    {
        public BuiltInCategory BuiltInCategory { get; set; }
        public string Name { get; set; }
        public CategoryNameMap SubCategories { get; } = new CategoryNameMap();
        public Color LineColor { get; set; }
        /// <summary>
        /// Builds a new style with no id on each call, outside the document, while Revit returns
        /// the category's existing GraphicsStyle element.
        /// </summary>
        public GraphicsStyle GetGraphicsStyle(GraphicsStyleType graphicsStyleType) => new GraphicsStyle { Name = Name, Category = this };
        public void SetLineWeight(int lineWeight, GraphicsStyleType graphicsStyleType) { } // nothing is drawn here
    }

    public class CategoryNameMap : List<Category> { }

    public class Element
    {
        public ElementId Id { get; internal set; }
        public Document Document { get; internal set; }
        public string Name { get; set; }
        public Category Category { get; set; }
        public ElementId OwnerViewId { get; set; }
        public Dictionary<string, string> Parameters { get; private set; } = new Dictionary<string, string>();

        public Parameter LookupParameter(string name) => Parameters.TryGetValue(name, out string value) ? new Parameter(value) : null;

        internal Element Copy()
        {
            var copy = (Element)MemberwiseClone();
            copy.Parameters = new Dictionary<string, string>(Parameters);
            return copy;
        }
    }

    public class Parameter
    {
        readonly string value;
        internal Parameter(string value) { this.value = value; }
        public string AsString() => value;
    }

    public class ElementType : Element { }
    public class GraphicsStyle : Element { }

    public class Group : Element
    {
        public List<ElementId> MemberIds { get; set; } = new List<ElementId>();
        public ICollection<ElementId> GetMemberIds() => MemberIds.ToList();
    }

    public class FamilyInstance : Element
    {
        public Element SuperComponent { get; set; }
    }

    public class View : Element
    {
        readonly Dictionary<ElementId, OverrideGraphicSettings> overrides = new Dictionary<ElementId, OverrideGraphicSettings>();
        public ViewType ViewType { get; set; }

        public OverrideGraphicSettings GetElementOverrides(ElementId elementId) =>
            overrides.TryGetValue(elementId, out OverrideGraphicSettings settings) ? settings : new OverrideGraphicSettings();

        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings)
        {
            Document.CheckModifiable();
            overrides[elementId] = overrideGraphicSettings;
        }
    }

    public class ViewPlan : View { }
    public class ViewSection : View { }

    public class OverrideGraphicSettings
    {
        public Color SurfaceBackgroundPatternColor { get; private set; } = Color.InvalidColorValue;

        public OverrideGraphicSettings SetSurfaceBackgroundPatternColor(Color color)
        {
            SurfaceBackgroundPatternColor = color;
            return this;
        }
    }

    public class Color
    {
        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
            IsValid = true;
        }

        Color() { }
        public static Color InvalidColorValue => new Color();
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        public bool IsValid { get; }
    }

    public class XYZ
    {
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static XYZ BasisZ => new XYZ(0, 0, 1);
        public XYZ Negate() => new XYZ(-X, -Y, -Z);
        public bool IsAlmostEqualTo(XYZ source) => Math.Abs(X - source.X) + Math.Abs(Y - source.Y) + Math.Abs(Z - source.Z) < 1e-9;
    }

    public class Face { }
    public class PlanarFace : Face { public XYZ FaceNormal { get; set; } }
    public class FaceArray : List<Face> { }

    public class ElementCategoryFilter
    {
        readonly BuiltInCategory category;
        public ElementCategoryFilter(BuiltInCategory category) { this.category = category; }
        public bool PassesFilter(Element element) => element.Category != null && element.Category.BuiltInCategory == category;
    }

    public class FilteredElementCollector
    {
        IEnumerable<Element> elements;

        public FilteredElementCollector(Document document) { elements = document.Elements; }
        /// <summary>
        /// Keeps only the elements whose OwnerViewId is the view, while Revit's view collector
        /// returns the elements visible in that view.
        /// </summary>
        public FilteredElementCollector(Document document, ElementId viewId) : this(document) { elements = elements.Where(e => viewId.Equals(e.OwnerViewId)); }

        public FilteredElementCollector WherePasses(ElementCategoryFilter filter) => Where(filter.PassesFilter);
        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);
        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));
        public FilteredElementCollector WhereElementIsElementType() => Where(e => e is ElementType);
        public IList<Element> ToElements() => elements.ToList();

        FilteredElementCollector Where(Func<Element, bool> predicate)
        {
            elements = elements.Where(predicate);
            return this;
        }
    }

    public class Transform
    {
        public static Transform Identity { get; } = new Transform();
    }

    public class CopyPasteOptions { }
    public class ElementSet { }

    public static class ElementTransformUtils
    {
        // Copies the elements into the destination view (no geometry here, so the transform is not applied).
        // A group's members are copied with it, and each copied SuperComponent points at the copy of its parent.
        public static ICollection<ElementId> CopyElements(View sourceView, ICollection<ElementId> elementsToCopy, View destinationView, Transform additionalTransform, CopyPasteOptions options)
        {
            Document document = sourceView.Document;
            document.CheckModifiable();
            var copies = new Dictionary<Element, Element>();
            List<ElementId> copiedIds = elementsToCopy.Select(id => Copy(document.GetElement(id), destinationView, copies).Id).ToList();
            foreach (FamilyInstance instance in copies.Values.OfType<FamilyInstance>())
            {
                if (instance.SuperComponent != null && copies.TryGetValue(instance.SuperComponent, out Element parent))
                    instance.SuperComponent = parent;
            }
            return copiedIds;
        }

        static Element Copy(Element element, View destinationView, Dictionary<Element, Element> copies)
        {
            Element copy = element.Copy();
            copy.OwnerViewId = destinationView.Id;
            copies[element] = element.Document.Add(copy);
            if (copy is Group group)
                group.MemberIds = group.MemberIds.Select(id => Copy(element.Document.GetElement(id), destinationView, copies).Id).ToList();
            return copy;
        }
    }

    public class Transaction : IDisposable
    {
        readonly Document document;
        public Transaction(Document document) { this.document = document; }
        public Transaction(Document document, string name) : this(document) { }
        public void Start() { document.IsModifiable = true; }
        public void Start(string transactionName) { Start(); }
        public void Commit() { document.IsModifiable = false; }
        /// <summary>
        /// Dispose only ends modification here and keeps the changes, while Revit rolls back a
        /// transaction that was started and not committed.
        /// </summary>
        public void Dispose() { document.IsModifiable = false; }
    }
}
