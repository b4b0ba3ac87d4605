/*
 * Wraps one already-parsed JSON value (boxed primitives, string-keyed dictionaries and object
 * lists) and gives subclasses typed views of it. Every accessor goes through a few private static
 * cast helpers, so the conversion rules live in one place: signed integers widen, booleans may
 * come from integer 1, and typed maps or arrays are rebuilt element by element. Keyed and indexed
 * accessors first view the wrapped value as a dictionary or list, then cast the one entry they
 * fetch. Wrong shapes throw InvalidCastException; missing keys or indices throw from the
 * collection, except in the asMap scalar getters, which fall back to a default.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace JsonSchemaBakedClassGenerator{

  public abstract class BakedBase{
    /// <summary>
    /// Set once by the constructor and never replaced; the As* views re-read and re-convert it on
    /// every access instead of caching.
    /// </summary>
    private object json_;
    
    public BakedBase(object json){
      json_ = json;
    }
    
    public object CoreJson{
      get{
        return json_;
      }
    }
    
    
    protected long AsInteger{
      get{
        return castInteger(json_);
      }
    }
    
    protected double AsNumber{
      get{
        return castNumber(json_);
      }
    }
    
    protected bool AsBoolean{
      get{
        return castBoolean(json_);
      }
    }
    
    protected string AsString{
      get{
        return castString(json_);
      }
    }
    
    /// <summary>
    /// Each typed map view builds a new Dictionary on every read, so edits to the result never
    /// reach the wrapped JSON; AsMapAny instead returns the wrapped dictionary itself.
    /// </summary>
    protected Dictionary<string, long> AsMapInteger{
      get{
        return castMapInteger(json_);
      }
    }
    
    protected Dictionary<string, double> AsMapNumber{
      get{
        return castMapNumber(json_);
      }
    }
    
    protected Dictionary<string, bool> AsMapBoolean{
      get{
        return castMapBoolean(json_);
      }
    }
    
    protected Dictionary<string, string> AsMapString{
      get{
        return castMapString(json_);
      }
    }
    
    protected Dictionary<string, object> AsMapAny{
      get{
        return castMapAny(json_);
      }
    }
    
    protected IList<long> AsArrayInteger{
      get{
        return castArrayInteger(json_);
      }
    }
    
    protected IList<double> AsArrayNumber{
      get{
        return castArrayNumber(json_);
      }
    }
    
    protected IList<bool> AsArrayBoolean{
      get{
        return castArrayBoolean(json_);
      }
    }
    
    protected IList<string> AsArrayString{
      get{
        return castArrayString(json_);
      }
    }
    
    protected IList<object> AsArrayAny{
      get{
        return castArrayAny(json_);
      }
    }
    
    protected object AsAny{
      get{
        return json_;
      }
    }
    
    /// <summary>
    /// Throws KeyNotFoundException when the key is absent; optional keys need hasProperty or the
    /// defaulting asMap getters.
    /// </summary>
    protected long getPropertyAsInteger(string key){
      return castInteger(AsMapAny[key]);
    }
    
    protected double getPropertyAsNumber(string key){
      return castNumber(AsMapAny[key]);
    }
    
    protected bool getPropertyAsBoolean(string key){
      return castBoolean(AsMapAny[key]);
    }
    
    protected string getPropertyAsString(string key){
      return castString(AsMapAny[key]);
    }
    
    protected bool hasProperty(string key){
      return AsMapAny.ContainsKey(key);
    }
    
    /// <summary>
    /// The default applies only when the key is absent; a present key holding null or a wrong type
    /// still reaches the cast, so {"n": null} throws InvalidCastException rather than giving 0.
    /// </summary>
    protected long asMapInteger(string key, long defaultValue=0L){
      return !AsMapAny.ContainsKey(key) ? defaultValue : castInteger(AsMapAny[key]);
    }
    
    protected double asMapNumber(string key, double defaultValue=0.0){
      return !AsMapAny.ContainsKey(key) ? defaultValue : castNumber(AsMapAny[key]);
    }
    
    protected bool asMapBoolean(string key, bool defaultValue=false){
      return !AsMapAny.ContainsKey(key) ? defaultValue : castBoolean(AsMapAny[key]);
    }
    
    protected string asMapString(string key, string defaultValue=""){
      return !AsMapAny.ContainsKey(key) ? defaultValue : castString(AsMapAny[key]);
    }
    
    protected Dictionary<string, long> asMapMapInteger(string key){
      return castMapInteger(AsMapAny[key]);
    }
    
    protected Dictionary<string, double> asMapMapNumber(string key){
      return castMapNumber(AsMapAny[key]);
    }
    
    protected Dictionary<string, bool> asMapMapBoolean(string key){
      return castMapBoolean(AsMapAny[key]);
    }
    
    protected Dictionary<string, string> asMapMapString(string key){
      return castMapString(AsMapAny[key]);
    }
    
    protected Dictionary<string, object> asMapMapAny(string key){
      return castMapAny(AsMapAny[key]);
    }
    
    protected IList<long> asMapArrayInteger(string key){
      return castArrayInteger(AsMapAny[key]);
    }
    
    protected IList<double> asMapArrayNumber(string key){
      return castArrayNumber(AsMapAny[key]);
    }
    
    protected IList<bool> asMapArrayBoolean(string key){
      return castArrayBoolean(AsMapAny[key]);
    }
    
    protected IList<string> asMapArrayString(string key){
      return castArrayString(AsMapAny[key]);
    }
    
    protected IList<object> asMapArrayAny(string key){
      return castArrayAny(AsMapAny[key]);
    }
    
    protected object asMapAny(string key){
      return AsMapAny[key];
    }
    
    /// <summary>
    /// AsArrayAny needs the wrapped value to be an IList&lt;object&gt;, so a typed list such as
    /// List&lt;long&gt; fails the cast before indexing.
    /// </summary>
    protected long asArrayInteger(int index){
      return castInteger(AsArrayAny[index]);
    }
    
    protected double asArrayNumber(int index){
      return castNumber(AsArrayAny[index]);
    }
    
    protected bool asArrayBoolean(int index){
      return castBoolean(AsArrayAny[index]);
    }
    
    protected string asArrayString(int index){
      return castString(AsArrayAny[index]);
    }
    
    protected object asArrayAny(int index){
      return AsArrayAny[index];
    }
    
    /// <summary>
    /// Only signed integral types up to 64 bits are accepted and widened; unsigned types, decimal
    /// and floating values, even 3.0, throw InvalidCastException.
    /// </summary>
    private static long castInteger(object src){
      if(src is long){
        return (long)src;
      } else if(src is int){
        return (int)src;
      } else if(src is short){
        return (short)src;
      } else if(src is sbyte){
        return (sbyte)src;
      }
      throw new InvalidCastException();
    }
    
    /// <summary>
    /// Signed integers are widened too; a long above 2^53 loses precision as a double.
    /// </summary>
    private static double castNumber(object src){
      if(src is double){
        return (double)src;
      } else if(src is float){
        return (float)src;
      } else if(src is long){
        return (long)src;
      } else if(src is int){
        return (int)src;
      } else if(src is short){
        return (short)src;
      } else if(src is sbyte){
        return (sbyte)src;
      }
      throw new InvalidCastException();
    }
    
    /// <summary>
    /// An integer counts as true only when it equals exactly 1: 0, 2 and -1 all give false; strings
    /// and other types throw.
    /// </summary>
    private static bool castBoolean(object src){
      if(src is bool){
        return (bool)src;
      } else if(src is long){
        return (long)src == 1;
      } else if(src is int){
        return (int)src == 1;
      } else if(src is short){
        return (short)src == 1;
      } else if(src is sbyte){
        return (sbyte)src == 1;
      }
      throw new InvalidCastException();
    }
    
    /// <summary>
    /// A plain reference cast: null comes back as null and a number throws instead of being
    /// formatted as text.
    /// </summary>
    private static string castString(object src){
      return (string)src;
    }
    
    /// <summary>
    /// One entry of the wrong type aborts the whole copy with InvalidCastException.
    /// </summary>
    private static Dictionary<string, long> castMapInteger(object src){
      var r = new Dictionary<string, long>();
      foreach(var d in castMapAny(src)){
        r.Add (d.Key, castInteger (d.Value));
      }
      return r;
    }
    
    private static Dictionary<string, double> castMapNumber(object src){
      var r = new Dictionary<string, double>();
      foreach(var d in castMapAny(src)){
        r.Add (d.Key, castNumber (d.Value));
      }
      return r;
    }
    
    private static Dictionary<string, bool> castMapBoolean(object src){
      var r = new Dictionary<string, bool>();
      foreach(var d in castMapAny(src)){
        r.Add (d.Key, castBoolean (d.Value));
      }
      return r;
    }
    
    private static Dictionary<string, string> castMapString(object src){
      var r = new Dictionary<string, string>();
      foreach(var d in castMapAny(src)){
        r.Add (d.Key, castString (d.Value));
      }
      return r;
    }
    
    /// <summary>
    /// Requires a Dictionary&lt;string, object&gt; or a subclass of it; other dictionary classes
    /// throw.
    /// </summary>
    private static Dictionary<string, object> castMapAny(object src){
      return (Dictionary<string, object>)src;
    }
    
    /// <summary>
    /// ToList builds the converted copy at once, so a bad element throws here rather than during
    /// later enumeration.
    /// </summary>
    private static IList<long> castArrayInteger(object src){
      return castArrayAny(src).Select(i => castInteger(i)).ToList();
    }
    
    private static IList<double> castArrayNumber(object src){
      return castArrayAny(src).Select(i => castNumber(i)).ToList();
    }
    
    private static IList<bool> castArrayBoolean(object src){
      return castArrayAny(src).Select(i => castBoolean(i)).ToList();
    }
    
    private static IList<string> castArrayString(object src){
      return castArrayAny(src).Select(i => castString(i)).ToList();
    }
    
    private static IList<object> castArrayAny(object src){
      return (IList<object>)src;
    }
  }
  
  /// <summary>
  /// Adds only a constructor; the constraint ties T to the deriving class, as in class Foo :
  /// BakedBaseOuter&lt;Foo&gt;.
  /// </summary>
  public abstract class BakedBaseOuter<T>:BakedBase where T: BakedBaseOuter<T>{
    public BakedBaseOuter(object json):base(json){
    }
  }
}
