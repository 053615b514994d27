/*
 * Reads a line-based chart template file into a version, a field size, optional named reference
 * points, an optional chart size and a list of colour fields. Init walks the file line by line,
 * picks a parser from the line's leading keyword and hands the line to the nested Number, Point or
 * TemplateField type. Each of these splits the line on spaces, tabs and colons and reads numbers
 * culture-independently. After the loop, Init rejects a template without a version, a field size
 * or at least one field. Until Init has run, the properties hold null or an empty dictionary.
 */
using System;
using System.IO;
using System.Collections.Generic;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTypes.ChartData;
using System.Globalization;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice
{
    [Log("Charts")]
    public class ChartTemplate : TraceBase<ChartTemplate>
    {
        /// <summary>
        /// Shared by every parser here; with RemoveEmptyEntries, runs of separators collapse, so
        /// "Ref1: 10  20" and "Ref1 10 20" both give the tokens Ref1, 10 and 20.
        /// </summary>
        static string[] Splitter=new []{" ","\t",":"};
        
        /// <summary>
        /// A named single value read from a line of exactly two tokens; the ChartSizeX and
        /// ChartSizeY lines use it.
        /// </summary>
        public class Number
        {
            private string _name;
            private double _x;
            public Number(string line)
            {
                var values = line.Split(Splitter, StringSplitOptions.RemoveEmptyEntries);

                // A name with no value is rejected, and so is a line with extra tokens after the
                // value.
                if (values.Length != 2)
                {
                    throw new InvalidDataException("point: " + line);
                }

                _name = values[0];

                if (!Point.TryParse(values[1], out _x))
                {
                    throw new InvalidDataException("number: " + line);
                }
            }

            public Number(string name, double x)
            {
                _name = name;
                _x = x;
            }

            public string Name
            {
                get { return _name; }
                internal set { _name = value; }
            }

            public double X
            {
                get { return _x; }
                internal set { _x = value; }
            }
        }

        /// <summary>
        /// A named x/y pair; a line holding only a name gives a point at 0, 0 after a warning
        /// instead of failing.
        /// </summary>
        [Log("Charts")]
        public class Point : TraceBase<Point>
        {
            private string _name;
            private double _x;
            private double _y;

            /// <summary>
            /// Uses the invariant culture with NumberStyles.Any, so "12.5" means twelve and a half
            /// under any machine setting; signs, exponents and thousands separators are also
            /// accepted.
            /// </summary>
            public static bool TryParse(string text, out double value)
            {
                return double.TryParse(text, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out value);
            }

            public Point(string line)
            {
                var values = line.Split(Splitter, StringSplitOptions.RemoveEmptyEntries);

                if (values.Length == 0)
                {
                    throw new InvalidDataException("point: " + line);
                }

                _name = values[0];

                // Returning here leaves X and Y at their default of 0.
                if (values.Length == 1)
                {
                    Trace(TraceLevels.Warning,"Missing point parameters: "+line);
                    return;
                }

                if (!TryParse(values[1],out _x)
                    || !TryParse(values[2], out _y))
                {
                    throw new InvalidDataException("point: " + line);
                }
            }
            
            public Point(string name,double x, double y)
            {
                _name = name;
                _x = x;
                _y = y;
            }
            
            public string Name
            {
                get { return _name; }
                internal set { _name = value; }
            }
            
            public double X
            {
                get { return _x; }
                internal set { _x = value; }
            }
            
            public double Y
            {
                get { return _y; }
                internal set { _y = value; }
            }
        }
        
        /// <summary>
        /// A field line holds a keyword, an x/y position and at least four colour values; the
        /// keyword token is not stored.
        /// </summary>
        public class TemplateField
        {
            private Point _position;
            private double[] _color;

            public TemplateField(string line)
            {
                var values = line.Split(Splitter, StringSplitOptions.RemoveEmptyEntries);

                // Seven tokens is the minimum: keyword, x, y and four colour values. For example,
                // "Field 5 5 0 100 50 0" gives position (5, 5) and colour {0, 100, 50, 0}.
                if (values.Length < 7)
                {
                    throw new InvalidDataException("field: " + line);
                }

                double x, y;
                var colors = new List<double>();

                if (!Point.TryParse(values[1], out x)
                    || !Point.TryParse(values[2], out y))
                {
                    throw new InvalidDataException("field: " + line);
                }

                // Every token after the position is a colour component, so the length of the
                // colour array follows the line rather than being fixed at four.
                for (var i = 3; i < values.Length; i++)
                {
                    double value;

                    if (!Point.TryParse(values[i], out value))
                    {
                        throw new InvalidDataException("field: " + line);
                    }

                    colors.Add(value);
                }
                
                _position = new Point(string.Empty, x, y);
                _color = colors.ToArray();
            }
            
            public Point Position
            {
                get { return _position; }
                internal set { _position = value; }
            }
            
            public double[] Color
            {
                get { return _color; }
                internal set { _color = value; }
            }
        }

        /// <summary>
        /// Keyed by the point's name; a second ref line with the same name makes Dictionary.Add
        /// throw, which ends Init.
        /// </summary>
        Dictionary<string, Point> _refPoints = new Dictionary<string, Point>();
        private string _fileName;
        private string _version;
        private Point _fieldSize;
        private TemplateField[] _fields;
        private Point _chartSize;
        string tplContent=String.Empty;

        /// <summary>
        /// Must run before the properties are read. A parse error surfaces as an
        /// InvalidDataException, and a read error as a file exception.
        /// </summary>
        internal void Init (string templateFile)
        {
            _fileName = templateFile;

            tplContent = File.ReadAllText(templateFile);
            
            var lines = File.ReadAllLines(templateFile);

            List<TemplateField> fields=new List<TemplateField> ();

            foreach (var l in lines)
            {
                // A line of only spaces passes this check. Once trimmed, it reaches the final else
                // and is logged as unrecognised.
                if (string.IsNullOrEmpty(l))
                {
                    continue;
                }

                var line = l.Trim();

                // Lines starting with % are comments.
                if (line.StartsWith("%"))
                {
                    continue;
                }

                // Unlike the other keywords, this match is case-sensitive, so "Version 2" falls
                // through to the unrecognised-line warning.
                if (line.StartsWith("version"))
                {
                    var values = line.Split(Splitter, StringSplitOptions.RemoveEmptyEntries);

                    if (values.Length != 2)
                    {
                        throw new InvalidDataException("version: " + line);
                    }
                    
                    _version = values[1];
                }
                else if (line.ToLower().StartsWith("fieldsize"))
                {
                    // FieldSize must be tested before Field, because "fieldsize" also starts with
                    // "field"; otherwise the line would be parsed as a TemplateField.
                    _fieldSize = new Point(line);
                }
                else if (line.ToLower().StartsWith("ref"))
                {
                    // Any line starting with "ref" becomes a reference point keyed by its first
                    // token.
                    var p = new Point(line);

                    _refPoints.Add(p.Name, p);
                }
                else if (line.ToLower().StartsWith("field"))
                {
                    fields.Add(new TemplateField(line));
                }
                else if (line.ToLower().StartsWith("chartsizex"))
                {
                    // ChartSizeX and ChartSizeY combine into one point in either order:
                    // "ChartSizeX 120" then "ChartSizeY 80" gives (120, 80), while ChartSizeY
                    // alone gives (0, 80).
                    var chart = new Number(line);

                    // if ChartSize has been encountered before set the x value otherwise create a new chart size object
                    if (_chartSize != null)
                    {
                        _chartSize.X = chart.X;
                    }
                    else
                    {
                        _chartSize = new Point("ChartSize", chart.X, 0);
                    }
                }
                else if (line.ToLower().StartsWith("chartsizey"))
                {
                    var chart = new Number(line);

                    // if ChartSize has been encountered before set the y value otherwise create a new chart size object
                    if (_chartSize != null)
                    {
                        // Number keeps its single value in X, so X here is the y size.
                        _chartSize.Y = chart.X;
                    }
                    else
                    {
                        _chartSize = new Point("ChartSize", 0, chart.X);
                    }
                }
                else if (line.ToLower().StartsWith("chartsize"))
                {
                    // Tested after the X and Y forms, which also start with "chartsize"; a plain
                    // ChartSize line replaces any size built from earlier X or Y lines.
                    _chartSize = new Point(line);
                }
                else
                {
                    Trace(TraceLevels.Warning,"Line not recognised: "+line);
                }
            }

            // Assigned before validation, so Fields is already set when a check below throws.
            _fields = fields.ToArray();

            // ChartSize and reference points may be absent, which leaves ChartSize null and
            // RefPoints empty.
            if (string.IsNullOrEmpty (_version))
            {
                throw new InvalidDataException ("version");
            }

            if (_fieldSize == null)
            {
                throw new InvalidDataException ("FieldSize");
            }

            if (_fields.Length == 0)
            {
                throw new InvalidDataException("Fields");
            }
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }
        }
        
        public string Version
        {
            get
            {
                return _version;
            }
        }

        public Point FieldSize
        {
            get
            {
                return _fieldSize;
            }
        }
        
        /// <summary>
        /// Returns the live dictionary, so callers that change it change the template's own
        /// reference points.
        /// </summary>
        public Dictionary<string, Point> RefPoints
        {
            get
            {
                return _refPoints;
            }
        }
        
        public TemplateField [] Fields
        {
            get
            {
                return _fields;
            }
        }

        public Point ChartSize
        {
            get
            {
                return _chartSize;
            }
        }
    }
}
