/*
 * Serializes protobuf-net contracts by reflection. For each type, the fields and properties that
 * carry ProtoMember are mapped by tag once and cached; WriteMessage sends them out through
 * WriteValue, and ReadMessage fills them back through ReadValue. Lists become repeated fields with
 * one entry per item, and other non-primitive values become length-delimited sub-messages. Tags a
 * type does not map are kept as IExtensible extension data or skipped. Write and Read add the case
 * of a bare enum carried as field 1, and the tag cache is the only state that changes, built under
 * a lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ProtoBuf;

public sealed partial class LesiaMSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Maps registered types to the key GetKeyImpl returns to the TypeModel; unregistered types
    /// give -1.
    /// </summary>
    private static readonly Dictionary<Type, int> knownTypes;

    private static readonly Dictionary<Type, Dictionary<int, MemberInfo>> members = new Dictionary<Type, Dictionary<int, MemberInfo>>();

    protected override int GetKeyImpl(Type key)
    {
        int index;
        return knownTypes.TryGetValue(key, out index) ? index : -1;
    }

    // A registered enum on its own travels as field 1, as protobuf-net writes a bare value.
    private static void Write<T>(T value, ProtoWriter dest)
    {
        if (typeof(T).IsEnum)
        {
            WriteValue(1, value, dest);
            return;
        }
        WriteMessage(value, dest);
    }

    /// <summary>
    /// Every field-1 occurrence overwrites the enum value, so the last one wins; with none, the
    /// given value comes back unchanged. Messages are merged into value by ReadMessage.
    /// </summary>
    private static T Read<T>(T value, ProtoReader source)
    {
        if (typeof(T).IsEnum)
        {
            while (source.ReadFieldHeader() > 0)
            {
                if (source.FieldNumber == 1)
                    value = (T)ReadValue(typeof(T), null, source);
                else
                    source.SkipField();
            }
            return value;
        }
        return (T)ReadMessage(typeof(T), value, source);
    }

    /// <summary>
    /// Built once per type under a lock because the cache is static and shared. Public and
    /// non-public instance fields and properties count only when they carry ProtoMember, so
    /// untagged alias properties are never serialized. Two members with the same tag make
    /// Dictionary.Add throw.
    /// </summary>
    private static Dictionary<int, MemberInfo> Members(Type type)
    {
        lock (members)
        {
            Dictionary<int, MemberInfo> map;
            if (!members.TryGetValue(type, out map))
            {
                map = new Dictionary<int, MemberInfo>();
                foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    ProtoMemberAttribute attribute = member.GetCustomAttribute<ProtoMemberAttribute>();
                    if (attribute != null && (member is FieldInfo || member is PropertyInfo))
                        map.Add(attribute.Tag, member);
                }
                members.Add(type, map);
            }
            return map;
        }
    }

    private static Type MemberType(MemberInfo member)
    {
        return member is FieldInfo ? ((FieldInfo)member).FieldType : ((PropertyInfo)member).PropertyType;
    }

    private static object GetMember(MemberInfo member, object target)
    {
        return member is FieldInfo ? ((FieldInfo)member).GetValue(target) : ((PropertyInfo)member).GetValue(target);
    }

    private static void SetMember(MemberInfo member, object target, object value)
    {
        if (member is FieldInfo)
            ((FieldInfo)member).SetValue(target, value);
        else
            ((PropertyInfo)member).SetValue(target, value);
    }

    private static Type ListItemType(Type type)
    {
        // Only generic IList types count as lists, so List<int> gives int, while byte[] is not
        // generic, gives null and goes out as bytes.
        return type.IsGenericType && typeof(IList).IsAssignableFrom(type) ? type.GetGenericArguments()[0] : null;
    }

    /// <summary>
    /// Only null members are skipped, so value-type members go out even at their default, such as a
    /// status of 0. Fields follow the map's enumeration order, not tag order, which protobuf
    /// readers accept. Each list item becomes its own field under the list's tag, so an empty list
    /// writes nothing, and items must be non-null for WriteValue.
    /// </summary>
    private static void WriteMessage(object value, ProtoWriter dest)
    {
        foreach (KeyValuePair<int, MemberInfo> field in Members(value.GetType()))
        {
            object fieldValue = GetMember(field.Value, value);
            if (fieldValue == null)
                continue;
            if (ListItemType(MemberType(field.Value)) != null)
            {
                foreach (object item in (IList)fieldValue)
                    WriteValue(field.Key, item, dest);
            }
            else
            {
                WriteValue(field.Key, fieldValue, dest);
            }
        }
        // Extension data goes last, so unknown fields kept during a read are written back out.
        IExtensible extensible = value as IExtensible;
        if (extensible != null)
            ProtoWriter.AppendExtensionData(extensible, dest);
    }

    private static void WriteValue(int tag, object value, ProtoWriter dest)
    {
        // The runtime type picks the wire format; enums and the signed integer types up to int
        // share the Int32 varint, and the small unsigned types share the UInt32 varint.
        Type type = value.GetType();
        if (type.IsEnum || type == typeof(int) || type == typeof(short) || type == typeof(sbyte))
        {
            ProtoWriter.WriteFieldHeader(tag, WireType.Variant, dest);
            ProtoWriter.WriteInt32(Convert.ToInt32(value), dest);
        }
        else if (type == typeof(uint) || type == typeof(ushort) || type == typeof(byte))
        {
            ProtoWriter.WriteFieldHeader(tag, WireType.Variant, dest);
            ProtoWriter.WriteUInt32(Convert.ToUInt32(value), dest);
        }
        else if (type == typeof(long))
        {
            ProtoWriter.WriteFieldHeader(tag, WireType.Variant, dest);
            ProtoWriter.WriteInt64((long)value, dest);
        }
        else if (type == typeof(ulong))
        {
            ProtoWriter.WriteFieldHeader(tag, WireType.Variant, dest);
            ProtoWriter.WriteUInt64((ulong)value, dest);
        }
        else if (type == typeof(bool))
        {
            ProtoWriter.WriteFieldHeader(tag, WireType.Variant, dest);
            ProtoWriter.WriteBoolean((bool)value, dest);
        }
        else if (type == typeof(float))
        {
            ProtoWriter.WriteFieldHeader(tag, WireType.Fixed32, dest);
            ProtoWriter.WriteSingle((float)value, dest);
        }
        else if (type == typeof(double))
        {
            ProtoWriter.WriteFieldHeader(tag, WireType.Fixed64, dest);
            ProtoWriter.WriteDouble((double)value, dest);
        }
        else if (type == typeof(string))
        {
            ProtoWriter.WriteFieldHeader(tag, WireType.String, dest);
            ProtoWriter.WriteString((string)value, dest);
        }
        else if (type == typeof(byte[]))
        {
            ProtoWriter.WriteFieldHeader(tag, WireType.String, dest);
            ProtoWriter.WriteBytes((byte[])value, dest);
        }
        else
        {
            // Any type not matched above is written as a nested message, bracketed by StartSubItem
            // and EndSubItem so that its length precedes it.
            ProtoWriter.WriteFieldHeader(tag, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(value, dest);
            WriteMessage(value, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }

    private static object ReadMessage(Type type, object value, ProtoReader source)
    {
        // Non-public constructors are allowed; the loop ends when ReadFieldHeader returns 0 at the
        // end of the stream or sub-item.
        if (value == null)
            value = Activator.CreateInstance(type, true);
        Dictionary<int, MemberInfo> map = Members(type);
        while (source.ReadFieldHeader() > 0)
        {
            MemberInfo member;
            // An unmapped tag is stored on an IExtensible target and skipped on any other.
            if (!map.TryGetValue(source.FieldNumber, out member))
            {
                IExtensible extensible = value as IExtensible;
                if (extensible != null)
                    source.AppendExtensionData(extensible);
                else
                    source.SkipField();
                continue;
            }
            Type memberType = MemberType(member);
            Type itemType = ListItemType(memberType);
            if (itemType != null)
            {
                // Each field occurrence adds one item to the existing list. A new list is created
                // and set only when the member is null, and setting a get-only list property would
                // throw, so such properties must start initialized.
                IList list = (IList)GetMember(member, value);
                if (list == null)
                {
                    list = (IList)Activator.CreateInstance(memberType);
                    SetMember(member, value, list);
                }
                list.Add(ReadValue(itemType, null, source));
            }
            else
            {
                // The current value is passed so a nested message merges into the existing object;
                // scalars are replaced, so the last occurrence wins.
                SetMember(member, value, ReadValue(memberType, GetMember(member, value), source));
            }
        }
        return value;
    }

    private static object ReadValue(Type type, object current, ProtoReader source)
    {
        // Nullable<T> is read as T. Enums are tested before the switch because GetTypeCode reports
        // an enum's underlying integer type, and Enum.ToObject does not check the number, so
        // values outside the enum still come through.
        type = Nullable.GetUnderlyingType(type) ?? type;
        if (type.IsEnum)
            return Enum.ToObject(type, source.ReadInt32());
        switch (Type.GetTypeCode(type))
        {
            case TypeCode.Int32: return source.ReadInt32();
            case TypeCode.Int16: return source.ReadInt16();
            case TypeCode.SByte: return source.ReadSByte();
            case TypeCode.UInt32: return source.ReadUInt32();
            case TypeCode.UInt16: return source.ReadUInt16();
            case TypeCode.Byte: return source.ReadByte();
            case TypeCode.Int64: return source.ReadInt64();
            case TypeCode.UInt64: return source.ReadUInt64();
            case TypeCode.Boolean: return source.ReadBoolean();
            case TypeCode.Single: return source.ReadSingle();
            case TypeCode.Double: return source.ReadDouble();
            case TypeCode.String: return source.ReadString();
        }
        // byte[] is read into a new array.
        if (type == typeof(byte[]))
            return ProtoReader.AppendBytes(null, source);
        SubItemToken token = ProtoReader.StartSubItem(source);
        object value = ReadMessage(type, current, source);
        ProtoReader.EndSubItem(token, source);
        return value;
    }
}
