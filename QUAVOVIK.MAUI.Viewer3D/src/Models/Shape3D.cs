/*
 * Data model for the shapes the viewer draws: an abstract base with id, colour, position and
 * opacity, and four subclasses that add their own sizes. Each instance gets a new GUID string as
 * its id when constructed, which the page and the ObjectLogic list use to find it. Type returns a
 * fixed name per subclass. JsonPropertyName attributes pin the serialized names to these exact
 * spellings whatever naming policy System.Text.Json uses.
 */
using System.Numerics;
using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Viewer3D.Models
{
    /// <summary>
    /// A beam carries height, field shape, field size and radar detection values, all plain
    /// doubles.
    /// </summary>
    public class Beam3D : Shape3D
    {
        /// <summary>
        /// A fixed name per subclass, so serialized data shows which shape it was.
        /// </summary>
        public override string Type { get { return "Beam"; } }
        [JsonPropertyName("Height")]
        public double Height { get; set; }
        [JsonPropertyName("FieldShape")]
        public double FieldShape { get; set; }
        [JsonPropertyName("FieldSize")]
        public double FieldSize { get; set; }
        [JsonPropertyName("RadarDetection")]
        public double RadarDetection { get; set; }

        /// <summary>
        /// The parameter order mixes shape values with base values; position, colour and opacity
        /// are passed to the base.
        /// </summary>
        public Beam3D(double height, double fieldShape, Vector3 position, string colorHex
            , double fieldSize, double opacity, double radarDetection) : base(colorHex, position, opacity)
        {
            this.Height = height;
            this.FieldShape = fieldShape;
            this.FieldSize = fieldSize;
            this.RadarDetection = radarDetection;
        }
    }

    /// <summary>
    /// A disc shape given by radius and thickness.
    /// </summary>
    public class Circle3D : Shape3D
    {
        public override string Type { get { return "Circle"; } }
        [JsonPropertyName("Radius")]
        public double Radius { get; set; }
        [JsonPropertyName("Thickness")]
        public double Thickness { get; set; }

        public Circle3D(double radius, double thickness, Vector3 position, string colorHex,
            double opacity) : base(colorHex, position, opacity)
        {
            this.Radius = radius;
            this.Thickness = thickness;
        }
    }

    /// <summary>
    /// A box shape given by length, width and depth.
    /// </summary>
    public class Rectangle3D : Shape3D
    {
        public override string Type { get { return "Rectangle"; } }
        [JsonPropertyName("Length")]
        public double Length { get; set; }
        [JsonPropertyName("Width")]
        public double Width { get; set; }
        [JsonPropertyName("Depth")]
        public double Depth { get; set; }

        public Rectangle3D(double length, double width, double depth, Vector3 position,
            string colorHex, double opacity) : base(colorHex, position, opacity)
        {
            this.Length = length;
            this.Width = width;
            this.Depth = depth;
        }
    }

    /// <summary>
    /// Base for every shape; the id is set once in the constructor and cannot be changed from
    /// outside.
    /// </summary>
    public abstract class Shape3D
    {
        [JsonPropertyName("Type")]
        public abstract string Type { get; }
        [JsonPropertyName("Id")]
        public string Id { get; private set; }
        [JsonPropertyName("ColorHex")]
        public string ColorHex { get; set; }
        /// <summary>
        /// Vector3 stores float components, so doubles converted into it lose precision.
        /// </summary>
        [JsonPropertyName("Position")]
        public Vector3 Position { get; set; }
        [JsonPropertyName("Opacity")]
        public double Opacity { get; set; }

        private static int _nextID = 0;

        protected Shape3D(string colorHex, Vector3 position, double opacity)
        {
            // A fresh GUID per construction, so each new shape gets its own id.
            this.Id = Guid.NewGuid().ToString();
            ColorHex = colorHex;
            Position = position;
            Opacity = opacity;
        }
    }

    /// <summary>
    /// A sphere given only by its radius.
    /// </summary>
    public class Sphere3D : Shape3D
    {
        public override string Type { get { return "Sphere"; } }
        [JsonPropertyName("Radius")]
        public double Radius { get; set; }

        public Sphere3D(double radius, Vector3 position, string colorHex, double opacity)
            : base(colorHex, position, opacity)
        {
            this.Radius = radius;
        }
    }
}
