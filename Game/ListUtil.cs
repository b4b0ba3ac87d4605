/*
 * Linear scans that pick the extreme element of a list under a caller-given comparison.
 */
using System.Collections.Generic;
using System;

public static class ListUtil{
  /// <summary>
  /// list[0] throws on an empty list; only a strictly smaller element replaces result, so ties keep
  /// the earliest.
  /// </summary>
  public static T getMin<T>(IList<T> list, Comparison<T> compFunc){
    var result = list[0];
    for(int i = 1, n = list.Count;i < n;++i){
      var data = list[i];
      if(compFunc(data, result) < 0){
        result = data;
      }
    }
    return result;
  }

  public static T getMax<T>(IList<T> list, Comparison<T> compFunc){
    var result = list[0];
    for(int i = 1, n = list.Count;i < n;++i){
      var data = list[i];
      if(0 < compFunc(data, result)){
        result = data;
      }
    }
    return result;
  }
}
