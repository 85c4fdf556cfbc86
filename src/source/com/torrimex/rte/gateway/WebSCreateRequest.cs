/*
 * Parses the inner XML of create, delete and read gateway requests, then builds the matching
 * request object through reflection. Each class's InitInnerObjects is fed one found tag at a time.
 * It consumes the tags it knows, skips any other tag by moving the parser just past its next '>',
 * and returns false when parsing of the request should stop. CreateRequestObject is called after
 * parsing: it reads the record, where-record, columns and ranges gathered there and sets them on
 * the object created by the base class.
 */
using com.torrimex.unipaas.util;
using com.torrimex.util.Xml;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace com.torrimex.rte.gateway
{
  internal class WebSCreateRequest : WebSRequestBase
  {
    /// <summary>
    /// Filled from the Row element and read by CreateRequestObject, so a Row tag must have been
    /// parsed before that call.
    /// </summary>
    WebSRecord record;

    internal WebSCreateRequest(Type classTypeParam) :
      base(classTypeParam)
    {
    }

    internal override Boolean InitInnerObjects(XmlParser parser, String foundTagName)
    {
      //If the tagname is null or if the tagname begins with "/Create", means the Create Tag is over 
      if (foundTagName == null || foundTagName.StartsWith("/Create"))
        return false;

      // The parser is moved past the Row start tag before the record reads its fields.
      if (foundTagName.Equals("Row"))
      {
        //if the tag name is 'Row'
        record = new WebSRecord();
        parser.setCurrIndex2EndOfTag();
        record.InitializeRecord(parser);
      }
      else
        parser.setCurrIndex(parser.getXMLdata().IndexOf(">", parser.getCurrIndex()) + 1);

      return true;
    }

    internal override Object CreateRequestObject()
    {
      Object createRequest = base.CreateRequestObject();

      // The record object is built against the new request and stored in its Record member. The
      // delete request builds its Where member the same way but passes true instead of false.
      Object record = this.record.CreateRecordObject(createRequest, false);

      SetRequestObjectMember(createRequest, createRequest.GetType(), "Record", record, false);

      return createRequest;
    }
  }

  internal class WebSDeleteRequest : WebSRequestBase
  {
    /// <summary>
    /// Filled from the Where element and later stored in the request's Where member.
    /// </summary>
    WebSRecord whereRecord;

    internal WebSDeleteRequest(Type classTypeParam) :
      base(classTypeParam)
    {
    }

    internal override Boolean InitInnerObjects(XmlParser parser, String foundTagName)
    {
      //If the tagname is null or if the tagname begins with "/Delete", means the Delete Tag is over 
      if (foundTagName == null || foundTagName.StartsWith("/Delete"))
        return false;

      if (foundTagName.Equals("Where"))
      {
        //if the tag name is 'Where'
        whereRecord = new WebSRecord();
        parser.setCurrIndex2EndOfTag();
        whereRecord.InitializeRecord(parser);
      }
      else
        parser.setCurrIndex(parser.getXMLdata().IndexOf(">", parser.getCurrIndex()) + 1);

      return true;
    }

    internal override Object CreateRequestObject()
    {
      Object deleteRequest = base.CreateRequestObject();

      Object whereRecord = this.whereRecord.CreateRecordObject(deleteRequest, true);

      SetRequestObjectMember(deleteRequest, deleteRequest.GetType(), "Where", whereRecord, false);

      return deleteRequest;
    }
  }

  internal class WebSReadRequest : WebSRequestBase
  {
    /// <summary>
    /// Column names gathered from consecutive string elements under Columns.
    /// </summary>
    System.Collections.Generic.List<string> columns;
    /// <summary>
    /// One entry per column named under Ranges, each with optional Min and Max text.
    /// </summary>
    System.Collections.Generic.List<WebSRange> ranges;

    internal WebSReadRequest(Type classTypeParam) :
      base(classTypeParam)
    {
    }

    internal override Boolean InitInnerObjects(XmlParser parser, String foundTagName)
    {
      // Unlike the create and delete requests, parsing here stops only when no tag is found; a
      // closing Ranges tag is just stepped over.
      if (foundTagName == null)
        return false;
      switch (foundTagName)
      {
        case "Columns":
          {
            parser.setCurrIndex2EndOfTag();
            InitializeColumns(parser);
          } break;
        case "Ranges":
          {
            parser.setCurrIndex2EndOfTag();
            InitializeRanges(parser);
          } break;
        case "/Ranges":
          parser.setCurrIndex2EndOfTag();
          break;
        default:
          parser.setCurrIndex(parser.getXMLdata().IndexOf(">", parser.getCurrIndex()) + 1);
          break;
      }
      return true;
    }

    private void InitializeColumns(XmlParser parser)
    {
      columns = new System.Collections.Generic.List<String>();
      // Stops at the first tag that is not string, then moves past that tag's end.
      while (parser.getNextTag().Equals("string"))
      {
        columns.Add(parser.GetCurrentElementValue());
      }
      parser.setCurrIndex2EndOfTag();
    }
    /// <summary>
    /// Any tag that is not Min, Max or a closing tag opens a new range named after the tag, and
    /// each Min or Max value goes to the most recent range. For example,
    /// &lt;Price&gt;&lt;Min&gt;1&lt;/Min&gt;&lt;Max&gt;9&lt;/Max&gt;&lt;/Price&gt; gives one range
    /// with ColumnName "Price", Min "1" and Max "9". The closing Price tag is stepped over, and the
    /// loop ends at the closing Ranges tag.
    /// </summary>
    private void InitializeRanges(XmlParser parser)
    {
      ranges = new System.Collections.Generic.List<WebSRange>();
      string tagName;
      int indx = -1;
      bool loop = true;
      while (loop)
      {
        tagName = parser.getNextTag();
        switch (tagName)
        {
          case "Min":
            ranges[indx].Min = parser.GetCurrentElementValue();
            break;
          case "Max":
            ranges[indx].Max = parser.GetCurrentElementValue();
            break;
          case "/Ranges":
            loop = false;
            break;
          default:
            if (!tagName.StartsWith("/"))
            {
              ranges.Add(new WebSRange());
              indx++;
              ranges[indx].ColumnName = tagName;
            }
            parser.setCurrIndex2EndOfTag();
            break;
        }
      }
      parser.setCurrIndex2EndOfTag();

    }

    internal override Object CreateRequestObject()
    {
      Object readRequest = base.CreateRequestObject();

      // Columns is set through ClassType, while the other members use the runtime type of the
      // request object.
      SetRequestObjectMember(readRequest, ClassType, "Columns", columns.ToArray(), false);

      CreateRequestRangeObject(readRequest);

      return readRequest;
    }

    /// <summary>
    /// Does nothing when no Ranges element was parsed. Otherwise it creates an instance of the type
    /// of the request's Ranges member. For each parsed range it creates an instance of the type of
    /// the member named after the column, copies Min and Max only when they are present, and
    /// assigns it to that member. Finally it sets Ranges on the request itself.
    /// </summary>
    private void CreateRequestRangeObject(Object requestObject)
    {
      if (ranges != null)
      {
        Type rangesType = ReflectionServices.GetType(ReflectionServices.GetMemeberInfo(requestObject.GetType(), "Ranges", false, null));
        Object reqRanges = ReflectionServices.CreateInstance(rangesType, null, null);
        foreach (WebSRange range in ranges)
        {
          Type rangeType = ReflectionServices.GetType(ReflectionServices.GetMemeberInfo(rangesType, range.ColumnName, false, null));
          Object reqRange = ReflectionServices.CreateInstance(rangeType, null, null);
          if (reqRange != null)
          {
            // A missing bound is left untouched on the created range object.
            if (range.Min != null)
              SetRequestObjectMember(reqRange, rangeType, "Min", range.Min, true);
            if (range.Max != null)
              SetRequestObjectMember(reqRange, rangeType, "Max", range.Max, true);
          }
          SetRequestObjectMember(reqRanges, rangesType, range.ColumnName, reqRange, true);
        }
        SetRequestObjectMember(requestObject, requestObject.GetType(), "Ranges", reqRanges, false);
      }
    }

    class WebSRange
    {
      internal string ColumnName { get; set; }
      internal string Min { get; set; }
      internal string Max { get; set; }
    }

  }
}
