/*
 * Turns gallery icon sources into strings. It reads the trimmed path data from a XAML file laid
 * out as Canvas, Canvas, Path, or the Base64 text of an image file's bytes, or the figures of a
 * union of geometries found in a DrawingGroup XAML document. For the DrawingGroup case,
 * GetSvgXamlShapeInfo calls GetXamlDrawingGroupsGeometries, which finds the root group's Children
 * element and passes each child DrawingGroup to GetGroupGeometry. That method recurses through
 * nested groups and asks GetGeometryOfGeometryDrawing for each drawing's geometry. No state is
 * kept between calls.
 */
using ObleRo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Xml;

/// <summary>
/// This module helps find a way to create the shape geometries for shapes in the shape gallery, but
/// this module doesn't actually save/update the shapes into shape template files.
/// </summary>
namespace Common.Gallery
{
    public class GalleryShapeHelper
    {
        /// <summary>
        /// Returns null on any failure, whether the file won't load or the expected element or
        /// attribute is absent, so callers must treat null as "no shape".
        /// </summary>
        public static string GetMetroStudioXamlShapeInfo(string filename)
        {
            System.Xml.XmlDocument xmlXaml = new XmlDocument();
            try
            {
                xmlXaml.Load(filename);
                // The XmlNode indexer gives the first child element with that name, or null. A
                // missing Canvas, Path or Data attribute therefore throws NullReferenceException,
                // and the catch below turns it into null.
                return xmlXaml["Canvas"]["Canvas"]["Path"].Attributes["Data"].InnerText.Trim();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// This method can help generate the icons information for bmp and jpg icons.
        /// </summary>
        public static string GetImageShapeInfo(string filename)
        {
            string retvalue = null;
            try
            {
                using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        // Reads the whole file in one call and encodes it, so every 3 bytes become
                        // 4 Base64 characters; a 300-byte bitmap yields 400 characters.
                        retvalue = Convert.ToBase64String(br.ReadBytes((int)fs.Length));
                        br.Close();
                    }
                    fs.Close();
                }
            }
            catch (Exception)
            {
                // Unlike the XAML reader, an open or read failure here raises a generic exception
                // whose message names the file, instead of returning null.
                throw new Exception("Cannot load the bmp file: \n" + filename);
            }
            return retvalue;
        }

        /// <summary>
        /// Exceptions from GetXamlDrawingGroupsGeometries, such as a missing DrawingGroup, reach
        /// the caller unchanged.
        /// </summary>
        public static string GetSvgXamlShapeInfo(System.Xml.XmlDocument xmlXaml)
        {
            string svgInfo = null;
            PathGeometry combinedGeometry = null;
            foreach (Geometry childGeometry in GetXamlDrawingGroupsGeometries(xmlXaml))
            {
                if (combinedGeometry != null)
                {
                    // Geometry.Combine returns a PathGeometry, so the running union keeps a type
                    // whose Figures can be read at the end.
                    combinedGeometry = Geometry.Combine(combinedGeometry, childGeometry, GeometryCombineMode.Union, null, Consts.ToleranceOfSvg2Xaml, ToleranceType.Absolute);
                }
                else
                {
                    // The first geometry is flattened into line segments within the tolerance, so
                    // the result is a PathGeometry even when there is only one child group.
                    combinedGeometry = childGeometry.GetFlattenedPathGeometry(Consts.ToleranceOfSvg2Xaml, ToleranceType.Absolute);
                }
            }
            if (combinedGeometry == null)
            {
                // A document whose Children element holds no usable DrawingGroup yields an empty
                // string, not null.
                svgInfo = "";
            }
            else
            {
                // PathFigureCollection.ToString gives path markup text, the same form
                // Geometry.Parse accepts.
                svgInfo = combinedGeometry.Figures.ToString();
            }
            return svgInfo;
        }

        /// <summary>
        /// Returns the geometries after parsing a Drawing Group.
        /// </summary>
        public static List<Geometry> GetXamlDrawingGroupsGeometries(System.Xml.XmlDocument xmlXaml)
        {
            List<Geometry> retList = new List<Geometry>();
            XmlNode connectionsNode = null;
            // Only the document's direct children are searched, so the root element itself must be
            // the DrawingGroup. The upper-cased compare ignores case, but a prefixed name such as
            // "x:DrawingGroup" would not match.
            foreach (object child in xmlXaml.ChildNodes)
            {
                if ((child is XmlNode) && ((XmlNode)child).Name.ToUpper().Equals("DRAWINGGROUP"))
                {
                    connectionsNode = (XmlNode)child;
                    break;
                }
            }
            if (connectionsNode == null)
            {
                throw new Exception("Drawing Group cannot be found in the Xaml.");
            }
            XmlNode groupNode = null;
            foreach (object child in connectionsNode.ChildNodes)
            {
                if ((child is XmlNode) && ((XmlNode)child).Name.ToUpper().Equals("DRAWINGGROUP.CHILDREN"))
                {
                    groupNode = (XmlNode)child;
                    break;
                }
            }
            if (groupNode == null)
            {
                throw new Exception("GeometryGroup.Children cannot be find.");
            }
            // Only DrawingGroup children are taken here; a GeometryDrawing placed directly in the
            // root's Children element is not read.
            foreach (object child in groupNode.ChildNodes)
            {
                if ((child is XmlNode) && ((XmlNode)child).Name.ToUpper().Equals("DRAWINGGROUP"))
                {
                    Geometry pathGeometry = GetGroupGeometry((XmlNode)child);
                    // Groups that produce no geometry are dropped rather than stopping the scan.
                    if (pathGeometry != null)
                    {
                        retList.Add(pathGeometry);
                    }
                }
            }
            return retList;
        }

        public static Geometry GetGroupGeometry(XmlNode groupNode)
        {
            if (groupNode == null) return null;
            string transform;
            try
            {
                // A missing Transform attribute makes the indexer return null, and the resulting
                // exception is caught to mean "no transform".
                transform = groupNode.Attributes["Transform"].InnerText;
            }
            catch (Exception)
            {
                transform = null;
            }
            List<Geometry> childGeometries =  new List<Geometry>();
            // Both GeometryDrawing and nested DrawingGroup children feed the same list, so a
            // group's geometry covers its whole subtree.
            foreach (object child in groupNode.ChildNodes)
            {
                if (child is XmlNode)
                {
                    XmlNode childNode = (XmlNode)child;
                    if (childNode.Name.ToUpper().Equals("GEOMETRYDRAWING"))
                    {
                        Geometry childGeometry = GetGeometryOfGeometryDrawing(childNode);
                        if (childGeometry != null)
                        {
                            childGeometries.Add(childGeometry);
                        }
                    }
                    else if (childNode.Name.ToUpper().Equals("DRAWINGGROUP"))
                    {
                        Geometry childGeometry = GetGroupGeometry(childNode);
                        if (childGeometry != null)
                        {
                            childGeometries.Add(childGeometry);
                        }
                    }
                }
            }
            Geometry retvalue = null;
            // Without a transform, children are unioned. One child comes back unchanged, and no
            // children gives null, which callers skip.
            if (transform == null)
            {
                foreach (Geometry childGeometry in childGeometries)
                {
                    if (retvalue == null)
                    {
                        retvalue = childGeometry;
                    }
                    else
                    {
                        retvalue = Geometry.Combine(retvalue, childGeometry, GeometryCombineMode.Union, null, Consts.ToleranceOfSvg2Xaml, ToleranceType.Absolute);
                    }
                }
            }
            else
            {
                // With a transform, children are added as separate figures without a union, and
                // the transform is set on the PathGeometry rather than applied to the points.
                PathGeometry retGeometry = new PathGeometry();
                foreach (Geometry childGeometry in childGeometries)
                {
                    retGeometry.AddGeometry(childGeometry);
                }
                // Transform.Parse reads the attribute as a matrix string, for example
                // "1,0,0,1,10,20" for a shift of 10 right and 20 down.
                retGeometry.Transform = Transform.Parse(transform);
                retvalue = retGeometry;
            }
            return retvalue;
        }

        /// <summary>
        /// Uses the inline Geometry attribute when present; otherwise it looks for PathGeometry
        /// elements inside a GeometryDrawing.Geometry element.
        /// </summary>
        public static Geometry GetGeometryOfGeometryDrawing(XmlNode geometryDrawingNode)
        {
            if (geometryDrawingNode == null) return null;
            string transform;
            try
            {
                // The Geometry attribute holds the drawing's path markup.
                transform = geometryDrawingNode.Attributes["Geometry"].InnerText;
            }
            catch (Exception)
            {
                transform = null;
            }
            Geometry retvalue = null;
            try
            {
                if (transform != null)
                {
                    // Parses path markup such as "M0,0 L10,0 L10,10 Z" into a geometry.
                    retvalue = Geometry.Parse(transform);
                }
                else
                {
                    foreach (object child in geometryDrawingNode.ChildNodes)
                    {
                        if (child is XmlNode)
                        {
                            XmlNode childNode = (XmlNode)child;
                            if (childNode.Name.ToUpper().Equals("GEOMETRYDRAWING.GEOMETRY"))
                            {
                                foreach (object grandChild in childNode.ChildNodes)
                                {
                                    if ((grandChild is XmlNode) && ((XmlNode)grandChild).Name.ToUpper().Equals("PATHGEOMETRY"))
                                    {
                                        XmlNode grandChildNode = (XmlNode)grandChild;
                                        // Both Transform and Data must exist on the PathGeometry
                                        // element; if either is missing, the exception is caught
                                        // below and the whole drawing returns null.
                                        string childTransform = grandChildNode.Attributes["Transform"].InnerText.Trim();
                                        Geometry childGeometry = Geometry.Parse(grandChildNode.Attributes["Data"].InnerText.Trim());
                                        PathGeometry pathGeometry = new PathGeometry();
                                        pathGeometry.AddGeometry(childGeometry);
                                        pathGeometry.Transform = Transform.Parse(childTransform);
                                        // Each matching PathGeometry overwrites retvalue, so only
                                        // the last one found is returned.
                                        retvalue = pathGeometry;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception)
            {
                // Any parse failure makes this drawing contribute nothing, because
                // GetGroupGeometry skips null results.
                return null;
            }
            return retvalue;
        }
    }
}
