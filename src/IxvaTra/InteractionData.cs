/*
 * A serializable message made of a type tag and its text contents.
 */
using System;


namespace IxvaTra
{
  [Serializable]
  /// <summary>
  /// 交互的数据单元
  /// </summary>
  public class InteractionData
  {
    public string Type;
    public string Contens;
  }
}
