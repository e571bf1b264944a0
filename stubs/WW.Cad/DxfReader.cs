// Stand-in for the WW.Cad CAD library (not served here): reads an ASCII DXF file into a DxfModel.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using WW.Cad.Model;
using WW.Cad.Model.Entities;

using Pair = System.Collections.Generic.KeyValuePair<int, string>;

namespace WW.Cad.IO
{
    /// <summary>
    /// Read refuses a file named .dwg, one starting with "AC", or one starting with the binary DXF
    /// sentinel. Otherwise it decodes the bytes as strict UTF-8, falls back to code page 28591, and
    /// pairs up the lines as code and value, trimming every value except groups 1 and 3. ReadModel
    /// walks records through Next, each made of a 0 group and the groups up to the next 0 group,
    /// and tracks the current section and block. Layers, line types, blocks and $INSUNITS go into
    /// the model. Entities from the BLOCKS section go to the current block, and those from ENTITIES
    /// go to the model unless group 67 is 1. ReadEntity also consumes the VERTEX, ATTRIB and SEQEND
    /// records that follow an entity, and returns null for kinds it does not read and for meshes.
    /// Resolve runs only after every record is read, because it needs every block to exist before
    /// it links inserts to blocks by name; it also takes BYLAYER and BYBLOCK colours and line types
    /// from the layer.
    /// </summary>
    public class DxfReader
    {
        private readonly List<Pair> _pairs = new List<Pair>();
        private readonly DxfModel _model = new DxfModel();
        private int _pos;

        public static DxfModel Read(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            string start = Encoding.ASCII.GetString(bytes, 0, Math.Min(bytes.Length, 18));
            if (Path.GetExtension(path).Equals(".dwg", StringComparison.OrdinalIgnoreCase) || start.StartsWith("AC") || start == "AutoCAD Binary DXF")
            {
                throw new NotSupportedException("Only ASCII DXF drawings can be read, not " + Path.GetFileName(path));
            }
            string text;
            try
            {
                text = new UTF8Encoding(false, true).GetString(bytes);
            }
            catch (DecoderFallbackException)
            {
                text = Encoding.GetEncoding(28591).GetString(bytes);
            }
            var reader = new DxfReader();
            string[] lines = text.Split('\n');
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                int code;
                if (!int.TryParse(lines[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
                {
                    throw new InvalidDataException($"Not an ASCII DXF file, line {i + 1}: {Path.GetFileName(path)}");
                }
                string value = lines[i + 1].TrimEnd('\r');
                reader._pairs.Add(new Pair(code, code == 1 || code == 3 ? value : value.Trim()));
            }
            return reader.ReadModel();
        }

        private DxfModel ReadModel()
        {
            Record record;
            string section = null;
            DxfBlock block = null;
            while ((record = Next()) != null && record.Type != "EOF")
            {
                switch (record.Type)
                {
                    case "SECTION":
                        section = record.S(2);
                        int units = record.Pairs.FindIndex(p => p.Value == "$INSUNITS") + 1;
                        if (units > 0 && units < record.Pairs.Count)
                        {
                            _model.Units = (int)Num(record.Pairs[units].Value);
                        }
                        break;
                    case "LAYER":
                        var layer = _model.GetOrAddLayer(record.S(2));
                        short color = (short)record.D(62, 7);
                        layer.ColorIndex = color == 0 ? (short)7 : Math.Abs(color);
                        layer.LineType = record.S(6, "CONTINUOUS");
                        layer.Visible = color >= 0 && ((int)record.D(70) & 1) == 0;
                        break;
                    case "LTYPE":
                        _model.LineTypes.Add(record.S(2, string.Empty));
                        break;
                    case "BLOCK":
                        block = new DxfBlock { Name = record.S(2, string.Empty), BasePoint = record.P(10) };
                        _model.Blocks[block.Name] = block;
                        break;
                    default:
                        var entity = section == "ENTITIES" || section == "BLOCKS" ? ReadEntity(record) : null;
                        // Group 67 = 1: paper space.
                        if (entity != null && section == "BLOCKS")
                        {
                            block?.Entities.Add(entity);
                        }
                        else if (entity != null && record.S(67) != "1")
                        {
                            _model.Entities.Add(entity);
                        }
                        break;
                }
            }
            foreach (var b in _model.Blocks.Values)
            {
                b.Entities.ForEach(Resolve);
            }
            _model.Entities.ForEach(Resolve);
            return _model;
        }

        // The next record: the value of its 0 group and the groups up to the next 0 group.
        private Record Next()
        {
            while (_pos < _pairs.Count && _pairs[_pos].Key != 0)
            {
                _pos++;
            }
            if (_pos >= _pairs.Count)
            {
                return null;
            }
            var record = new Record { Type = _pairs[_pos++].Value };
            while (_pos < _pairs.Count && _pairs[_pos].Key != 0)
            {
                record.Pairs.Add(_pairs[_pos++]);
            }
            return record;
        }

        private bool NextIs(string type) => _pos < _pairs.Count && _pairs[_pos].Value == type;

        // One entity and the VERTEX/ATTRIB/SEQEND records after it; null for kinds not read.
        private DxfEntity ReadEntity(Record record)
        {
            DxfEntity entity = null;
            int flags = (int)record.D(70);
            bool hasZ = false;
            switch (record.Type)
            {
                case "LINE":
                    entity = new DxfLine { Start = record.P(10), End = record.P(11) };
                    break;
                case "CIRCLE":
                    entity = new DxfCircle { Center = record.P(10), Radius = record.D(40) };
                    break;
                case "ARC":
                    entity = new DxfArc { Center = record.P(10), Radius = record.D(40), StartAngle = record.D(50), EndAngle = record.D(51) };
                    break;
                case "TEXT":
                    entity = ReadText(new DxfText(), record, Decode(record.S(1, string.Empty)));
                    break;
                case "ATTRIB":
                    entity = ReadText(new DxfAttribute { Tag = record.S(2), Invisible = (flags & 1) == 1 }, record, Decode(record.S(1, string.Empty)));
                    break;
                case "MTEXT":
                    string text = string.Concat(record.Pairs.FindAll(p => p.Key == 3).ConvertAll(p => p.Value)) + record.S(1, string.Empty);
                    var mText = ReadText(new DxfMText(), record, StripMText(text));
                    if (record.S(11) != null)
                    {
                        mText.Rotation = Math.Atan2(record.D(21), record.D(11)) * 180 / Math.PI;
                    }
                    entity = mText;
                    break;
                case "LWPOLYLINE":
                    var lwPolyline = new DxfPolyline { Closed = (flags & 1) == 1 };
                    foreach (var pair in record.Pairs)
                    {
                        if (pair.Key == 10)
                        {
                            lwPolyline.Vertices.Add(new DxfVertex { X = Num(pair.Value), Z = record.D(38) });
                        }
                        else if (lwPolyline.Vertices.Count > 0 && (pair.Key == 20 || pair.Key == 42))
                        {
                            var last = lwPolyline.Vertices[lwPolyline.Vertices.Count - 1];
                            last.Y = pair.Key == 20 ? Num(pair.Value) : last.Y;
                            last.Bulge = pair.Key == 42 ? Num(pair.Value) : last.Bulge;
                        }
                    }
                    entity = lwPolyline;
                    break;
                case "POLYLINE":
                    var polyline = new DxfPolyline { Closed = (flags & 1) == 1 };
                    while (NextIs("VERTEX"))
                    {
                        var vertex = Next();
                        // Vertex flag 16: spline frame point; polyline flag 8: 3D, else the elevation is the Z.
                        if (((int)vertex.D(70) & 16) == 0)
                        {
                            double z = (flags & 8) != 0 ? vertex.D(30) : record.D(30);
                            polyline.Vertices.Add(new DxfVertex { X = vertex.D(10), Y = vertex.D(20), Z = z, Bulge = vertex.D(42) });
                            hasZ |= z != 0;
                        }
                    }
                    // Flags 16 and 64: polygon and polyface meshes, not polylines.
                    entity = (flags & (16 | 64)) == 0 ? polyline : null;
                    break;
                case "INSERT":
                    var insert = new DxfInsert { BlockName = record.S(2, string.Empty), Position = record.P(10), ScaleX = record.D(41, 1), ScaleY = record.D(42, 1), Rotation = record.D(50) };
                    while (NextIs("ATTRIB"))
                    {
                        insert.Attributes.Add((DxfAttribute)ReadEntity(Next()));
                    }
                    entity = insert;
                    break;
            }
            if (NextIs("SEQEND"))
            {
                Next();
            }
            if (entity == null)
            {
                return null;
            }
            string handle = record.S(5);
            entity.Handle = handle == null ? 0 : ulong.Parse(handle, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            entity.Layer = _model.GetOrAddLayer(record.S(8, "0"));
            entity.RawColor = (short)record.D(62, 256);
            entity.RawLineType = record.S(6);
            entity.HasNonZeroZ = hasZ || record.Pairs.Exists(p => p.Key >= 30 && p.Key <= 38 && Num(p.Value) != 0);
            return entity;
        }

        private static T ReadText<T>(T text, Record record, string value) where T : DxfText
        {
            text.Text = value;
            text.Position = record.P(10);
            text.Height = record.D(40);
            text.Rotation = record.D(50);
            return text;
        }

        // BYLAYER/BYBLOCK colour and line type take the layer's; inserts find their block.
        private void Resolve(DxfEntity entity)
        {
            entity.ColorIndex = entity.RawColor == 0 || entity.RawColor >= 256 ? entity.Layer.ColorIndex : Math.Abs(entity.RawColor);
            string lineType = entity.RawLineType?.ToUpperInvariant();
            entity.LineType = lineType == null || lineType == "BYLAYER" || lineType == "BYBLOCK" ? entity.Layer.LineType : entity.RawLineType;
            var insert = entity as DxfInsert;
            if (insert != null)
            {
                DxfBlock block;
                insert.Block = _model.Blocks.TryGetValue(insert.BlockName, out block) ? block : null;
                insert.Attributes.ForEach(Resolve);
            }
        }

        private static double Num(string value) => double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);

        // \U+XXXX; %%d degree, %%c diameter, %%p plus-minus, %%% percent; %%u, %%o (underline, overline) dropped.
        private static string Decode(string text)
        {
            text = Regex.Replace(text, @"\\U\+([0-9A-Fa-f]{4})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
            return Regex.Replace(text, "%%[dDcCpPuUoO%]", m => "\u00B0\u00B0\u00D8\u00D8\u00B1\u00B1    %".Substring("dDcCpPuUoO%".IndexOf(m.Value[2]), 1).Trim());
        }

        // Paragraphs (\P) become lines; formatting codes and braces go.
        private static string StripMText(string text)
        {
            text = Regex.Replace(Decode(text).Replace("\\P", "\n").Replace("\\~", " "), @"\\[ACFHQTWfp][^;]*;|\\[LlOoKk]|(?<!\\)[{}]", string.Empty);
            return text.Replace("\\{", "{").Replace("\\}", "}").Replace("\\\\", "\\");
        }

        private class Record
        {
            public string Type;
            public readonly List<Pair> Pairs = new List<Pair>();

            public string S(int code, string missing = null)
            {
                int i = Pairs.FindIndex(p => p.Key == code);
                return i < 0 ? missing : Pairs[i].Value;
            }

            public double D(int code, double missing = 0)
            {
                string value = S(code);
                return value == null ? missing : Num(value);
            }

            public Point3D P(int code) => new Point3D(D(code), D(code + 10), D(code + 20));
        }
    }
}
