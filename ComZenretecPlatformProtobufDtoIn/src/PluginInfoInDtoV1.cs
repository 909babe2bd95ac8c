/*
 * Holds a plugin's company details, host major and minor version numbers, assembly version
 * strings, identifiers, address and currency code as a Protocol Buffers message with ten fields.
 * Reading goes through Parser or MergeFrom(CodedInputStream), which hand each wire tag to a
 * property setter in InternalMergeFrom. Writing goes through WriteTo, which emits non-default
 * fields in field-number order through InternalWriteTo, and CalculateSize must count exactly the
 * same fields the same way. Tags the message does not recognise are kept in _unknownFields and
 * carried through copies, merges, equality, hashing and re-serialization. Setters reject null, so
 * every string field is non-null at all times.
 */
#pragma warning disable 1591, 0612, 3021
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Com.Zenretec.Platform.Protobuf.Dto.Input {
#region Designer generated code
#region Messages
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class PluginInfoInDtoV1 : pb::IMessage<PluginInfoInDtoV1>
    , pb::IBufferMessage
{
  /// <summary>
  /// The factory gives the parser an empty instance with every field at its default, which it then
  /// fills by merging the input bytes.
  /// </summary>
  private static readonly pb::MessageParser<PluginInfoInDtoV1> _parser = new pb::MessageParser<PluginInfoInDtoV1>(() => new PluginInfoInDtoV1());

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<PluginInfoInDtoV1> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Resolves this type's descriptor as the first message type of the reflection file descriptor;
    // reflection-based tools such as JsonFormatter read the field list from it.
    get { return PluginInfoInDtoV1Reflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  #region Fields
  /// <summary>Field number for the "companyName" field.</summary>
  public const int CompanyNameFieldNumber = 1;

  /// <summary>
  /// Strings start empty rather than null, matching the proto3 default, so the Length checks below
  /// never need a null test.
  /// </summary>
  private string companyName_ = "";

  /// <summary>Field number for the "hostMajorVersion" field.</summary>
  public const int HostMajorVersionFieldNumber = 2;

  /// <summary>
  /// Zero is both the default and the value treated as absent: a zero version is neither written
  /// nor merged.
  /// </summary>
  private int hostMajorVersion_;

  /// <summary>Field number for the "hostMinorVersion" field.</summary>
  public const int HostMinorVersionFieldNumber = 3;

  private int hostMinorVersion_;

  /// <summary>Field number for the "assemblyVersion" field.</summary>
  public const int AssemblyVersionFieldNumber = 4;

  private string assemblyVersion_ = "";

  /// <summary>Field number for the "loaderAssemblyVersion" field.</summary>
  public const int LoaderAssemblyVersionFieldNumber = 5;

  private string loaderAssemblyVersion_ = "";

  /// <summary>Field number for the "uid" field.</summary>
  public const int UidFieldNumber = 6;

  private string uid_ = "";

  /// <summary>Field number for the "taxNumber" field.</summary>
  public const int TaxNumberFieldNumber = 7;

  private string taxNumber_ = "";

  /// <summary>Field number for the "crmId" field.</summary>
  public const int CrmIdFieldNumber = 8;

  private string crmId_ = "";

  /// <summary>Field number for the "address" field.</summary>
  public const int AddressFieldNumber = 9;

  private string address_ = "";

  /// <summary>Field number for the "currencyIsoName" field.</summary>
  public const int CurrencyIsoNameFieldNumber = 10;

  private string currencyIsoName_ = "";

  /// <summary>
  /// Stays null until a tag outside fields 1 to 10 is read or merged in; each use below either
  /// checks for null or passes it to UnknownFieldSet helpers that handle null.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  #endregion

  #region Constructors
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PluginInfoInDtoV1() {
  }

  /// <summary>
  /// Strings are immutable, so sharing the references still gives an independent copy; only the
  /// unknown-field set is mutable, and it is cloned so later edits to one message do not show in
  /// the other.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PluginInfoInDtoV1(PluginInfoInDtoV1 other) : this() {
    companyName_ = other.companyName_;
    hostMajorVersion_ = other.hostMajorVersion_;
    hostMinorVersion_ = other.hostMinorVersion_;
    assemblyVersion_ = other.assemblyVersion_;
    loaderAssemblyVersion_ = other.loaderAssemblyVersion_;
    uid_ = other.uid_;
    taxNumber_ = other.taxNumber_;
    crmId_ = other.crmId_;
    address_ = other.address_;
    currencyIsoName_ = other.currencyIsoName_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PluginInfoInDtoV1 Clone() {
    return new PluginInfoInDtoV1(this);
  }
  #endregion

  #region Properties
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string CompanyName {
    get { return companyName_; }
    set {
      // CheckNotNull throws ArgumentNullException on null, which keeps the non-null invariant that
      // GetHashCode, WriteTo and CalculateSize rely on when they read Length.
      companyName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int HostMajorVersion {
    get { return hostMajorVersion_; }
    set {
      // Any int is accepted, including negatives; a negative int32 is written as a ten-byte
      // varint.
      hostMajorVersion_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int HostMinorVersion {
    get { return hostMinorVersion_; }
    set {
      hostMinorVersion_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string AssemblyVersion {
    get { return assemblyVersion_; }
    set {
      assemblyVersion_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string LoaderAssemblyVersion {
    get { return loaderAssemblyVersion_; }
    set {
      loaderAssemblyVersion_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string Uid {
    get { return uid_; }
    set {
      uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string TaxNumber {
    get { return taxNumber_; }
    set {
      taxNumber_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string CrmId {
    get { return crmId_; }
    set {
      crmId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string Address {
    get { return address_; }
    set {
      address_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string CurrencyIsoName {
    get { return currencyIsoName_; }
    set {
      currencyIsoName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  #endregion

  #region Methods
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as PluginInfoInDtoV1);
  }

  /// <summary>
  /// Fields are compared one by one, with ordinal string equality; two messages that differ only in
  /// their unknown fields are unequal.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(PluginInfoInDtoV1 other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (CompanyName != other.CompanyName) return false;
    if (HostMajorVersion != other.HostMajorVersion) return false;
    if (HostMinorVersion != other.HostMinorVersion) return false;
    if (AssemblyVersion != other.AssemblyVersion) return false;
    if (LoaderAssemblyVersion != other.LoaderAssemblyVersion) return false;
    if (Uid != other.Uid) return false;
    if (TaxNumber != other.TaxNumber) return false;
    if (CrmId != other.CrmId) return false;
    if (Address != other.Address) return false;
    if (CurrencyIsoName != other.CurrencyIsoName) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    // Default-valued fields are skipped so they add nothing, and XOR makes the result independent
    // of field order, so equal messages hash equally. For example, with only HostMajorVersion set
    // to 3 the result is 1 ^ 3 = 2.
    int hash = 1;
    if (CompanyName.Length != 0) hash ^= CompanyName.GetHashCode();
    if (HostMajorVersion != 0) hash ^= HostMajorVersion.GetHashCode();
    if (HostMinorVersion != 0) hash ^= HostMinorVersion.GetHashCode();
    if (AssemblyVersion.Length != 0) hash ^= AssemblyVersion.GetHashCode();
    if (LoaderAssemblyVersion.Length != 0) hash ^= LoaderAssemblyVersion.GetHashCode();
    if (Uid.Length != 0) hash ^= Uid.GetHashCode();
    if (TaxNumber.Length != 0) hash ^= TaxNumber.GetHashCode();
    if (CrmId.Length != 0) hash ^= CrmId.GetHashCode();
    if (Address.Length != 0) hash ^= Address.GetHashCode();
    if (CurrencyIsoName.Length != 0) hash ^= CurrencyIsoName.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    // Goes through the library's buffer path, which calls InternalWriteTo below.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Each tag byte is the field number shifted left three bits, ORed with the wire type: 10 is
    // field 1 with type 2 (length-delimited), 16 is field 2 with type 0 (varint), and 82 is field
    // 10 with type 2. Empty strings and zeros are omitted, following proto3 defaults.
    if (CompanyName.Length != 0) {
      output.WriteRawTag(10);
      output.WriteString(CompanyName);
    }
    if (HostMajorVersion != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(HostMajorVersion);
    }
    if (HostMinorVersion != 0) {
      output.WriteRawTag(24);
      output.WriteInt32(HostMinorVersion);
    }
    if (AssemblyVersion.Length != 0) {
      output.WriteRawTag(34);
      output.WriteString(AssemblyVersion);
    }
    if (LoaderAssemblyVersion.Length != 0) {
      output.WriteRawTag(42);
      output.WriteString(LoaderAssemblyVersion);
    }
    if (Uid.Length != 0) {
      output.WriteRawTag(50);
      output.WriteString(Uid);
    }
    if (TaxNumber.Length != 0) {
      output.WriteRawTag(58);
      output.WriteString(TaxNumber);
    }
    if (CrmId.Length != 0) {
      output.WriteRawTag(66);
      output.WriteString(CrmId);
    }
    if (Address.Length != 0) {
      output.WriteRawTag(74);
      output.WriteString(Address);
    }
    if (CurrencyIsoName.Length != 0) {
      output.WriteRawTag(82);
      output.WriteString(CurrencyIsoName);
    }
    // Unknown fields go last, after the known fields in ascending field-number order.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    // The total must equal the byte count InternalWriteTo produces, so any change to which fields
    // are written there must be matched here.
    int size = 0;
    if (CompanyName.Length != 0) {
      // The 1 is the single-byte tag, which holds because every field number is at most 15.
      // ComputeStringSize adds the varint length prefix and the UTF-8 bytes, so "abc" costs 1 + 1
      // + 3 = 5.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(CompanyName);
    }
    if (HostMajorVersion != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(HostMajorVersion);
    }
    if (HostMinorVersion != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(HostMinorVersion);
    }
    if (AssemblyVersion.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(AssemblyVersion);
    }
    if (LoaderAssemblyVersion.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(LoaderAssemblyVersion);
    }
    if (Uid.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
    }
    if (TaxNumber.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(TaxNumber);
    }
    if (CrmId.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(CrmId);
    }
    if (Address.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Address);
    }
    if (CurrencyIsoName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(CurrencyIsoName);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(PluginInfoInDtoV1 other) {
    // A null source is ignored rather than rejected.
    if (other == null) {
      return;
    }
    // Only non-default values overwrite, so merging can never clear a field. A source with an
    // empty CompanyName leaves this one's CompanyName unchanged, while a source HostMajorVersion
    // of 5 replaces whatever is here.
    if (other.CompanyName.Length != 0) {
      CompanyName = other.CompanyName;
    }
    if (other.HostMajorVersion != 0) {
      HostMajorVersion = other.HostMajorVersion;
    }
    if (other.HostMinorVersion != 0) {
      HostMinorVersion = other.HostMinorVersion;
    }
    if (other.AssemblyVersion.Length != 0) {
      AssemblyVersion = other.AssemblyVersion;
    }
    if (other.LoaderAssemblyVersion.Length != 0) {
      LoaderAssemblyVersion = other.LoaderAssemblyVersion;
    }
    if (other.Uid.Length != 0) {
      Uid = other.Uid;
    }
    if (other.TaxNumber.Length != 0) {
      TaxNumber = other.TaxNumber;
    }
    if (other.CrmId.Length != 0) {
      CrmId = other.CrmId;
    }
    if (other.Address.Length != 0) {
      Address = other.Address;
    }
    if (other.CurrencyIsoName.Length != 0) {
      CurrencyIsoName = other.CurrencyIsoName;
    }
    // Unknown fields from the source are added to this message's set, which is created if it was
    // null.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    // Hands the stream to the library's buffer path, which calls InternalMergeFrom below. Existing
    // field values stay unless the input carries a new value for them.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group, so parsing stops and control returns to the caller.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognised tags, including known field numbers that arrive with an unexpected wire
            // type, are stored rather than dropped, so a later WriteTo emits them again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Setting through the property keeps the null check. If a field appears more than once
            // in the input, the last value read wins.
            CompanyName = input.ReadString();
            break;
          }
          case 16: {
            HostMajorVersion = input.ReadInt32();
            break;
          }
          case 24: {
            HostMinorVersion = input.ReadInt32();
            break;
          }
          case 34: {
            AssemblyVersion = input.ReadString();
            break;
          }
          case 42: {
            LoaderAssemblyVersion = input.ReadString();
            break;
          }
          case 50: {
            Uid = input.ReadString();
            break;
          }
          case 58: {
            TaxNumber = input.ReadString();
            break;
          }
          case 66: {
            CrmId = input.ReadString();
            break;
          }
          case 74: {
            Address = input.ReadString();
            break;
          }
          case 82: {
            CurrencyIsoName = input.ReadString();
            break;
          }
      }
    }
  }

  #endregion

}

#endregion Messages
#endregion Designer generated code
}
