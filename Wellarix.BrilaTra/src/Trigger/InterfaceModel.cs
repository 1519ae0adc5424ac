/*
 * Parameter objects passed to TriggerManager. The base class carries a TriggerType, and each
 * subclass sets that type in its constructor and carries the id and XML that its trigger inspects.
 */
using System;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Trigger
{
    /// <summary>
    /// ConMas接口（业务层之间的，不是用户点击时调用的SERVER_API）的参数类，触发器执行所用的信息等
    /// 后续需要时，达成超出当前所需领域时继续实装
    /// </summary>
    public class InterfaceModel
    {
        public enum TriggerType
        {
            DefTopChange,
            RepTopChange
        }

        /// <summary>
        /// TriggerManager casts on this value, so it must keep matching the subclass; setting it to
        /// the other type makes the cast throw InvalidCastException.
        /// </summary>
        public TriggerType Type { get; set; }
    }

    public class InterfaceRepTable : InterfaceModel
    {
        public int RepTopId { get; set; }
        public XElement XConMas { get; set; }

        public InterfaceRepTable(int repTopId, XElement xConMas) : base()
        {
            Type = TriggerType.RepTopChange;
            RepTopId = repTopId;
            // A null argument leaves XConMas at its default null, so this has the same outcome as
            // assigning it directly.
            if (xConMas != null) XConMas = xConMas;
        }
    }

    public class InterfaceDefTable : InterfaceModel
    {
        public int DefTopId { get; set; }
        public XElement XConMas { get; set; }

        public InterfaceDefTable(int defTopId, XElement xConMas)
        {
            Type = TriggerType.DefTopChange;
            DefTopId = defTopId;
            XConMas = xConMas;
        }
    }
}
