/*
 * Enumerations shared by the library's types: a set of command-line option flags, result codes for
 * three kinds of message-box prompt, error and status codes, and the protocol a target uses. Only
 * CommandLineOptions carries [Flags]; every other enum names single values that are not meant to
 * be combined. TargetProtocol and TargetProtocolType give matching protocols the same numbers, 1
 * through 20 with 12 absent from both, so a cast between them keeps the protocol; only
 * TargetProtocol adds NONE = 0. Enums with no zero member still default to 0, which none of their
 * names covers.
 */
using System;

namespace DotNetPLog
{
  /// <summary>
  /// Bit flags that can be combined with |. Each member takes one distinct bit. DPACK_WIN_AUTOMATE
  /// is the sign bit (0x80000000), which is why it prints as negative. A new flag needs an unused
  /// bit below 16.
  /// </summary>
  [Flags]
  public enum CommandLineOptions
  {
    /// <summary>
    /// NONE is the empty set, so (options &amp; flag) != NONE tests one bit; HasFlag(NONE) is true
    /// for any value.
    /// </summary>
    NONE = 0,
    DPACK_WIN_AUTOMATE = -2147483648,
    DPACK_WIN_EXTENDED_SESSIONS = 1073741824,
    DPACK_WIN_USE_PDH = 536870912,
    DPACK_WIN_USE_WMI = 268435456,
    DPACK_WIN_NO_AUTOMATIC_RETRY = 134217728,
    DPACK_WIN_SOAP_TRACE = 67108864,
    DPACK_WIN_POLL_TRACE = 33554432,
    DPACK_IGNORE_MAX_DEVICE = 16777216,
    DPACK_WIN_ACCEPT_EULA = 8388608,
    DPACK_WIN_IGNORE_DUPLICATES = 4194304,
    DPACK_WIN_TARGET_LIST_FILE = 2097152,
    DPACK_WIN_NO_WEB_SERVICE = 1048576,
    DPACK_WIN_SMOKE_TEST = 524288,
    DPACK_WIN_LOG_MESSAGES = 262144,
    DPACK_WIN_EXTERNAL_META_FILE = 131072,
    DPACK_WIN_INCLUDE_APPS = 65536,
    /// <summary>
    /// The members fill bits 4 through 31 in order, each half the one above; for example
    /// DPACK_WIN_NO_RAW | DPACK_WIN_UNCOMPRESSED is 32768 + 16384 = 49152.
    /// </summary>
    DPACK_WIN_NO_RAW = 32768,
    DPACK_WIN_UNCOMPRESSED = 16384,
    DPACK_WIN_RETRY_FAILED = 8192,
    DPACK_WIN_READ_CONFIG_FROM_STDIN = 4096,
    DPACK_WIN_ANONYMIZE = 2048,
    DPACK_WIN_UNITY_PRE_4_2 = 1024,
    DPACK_WIN_DISABLE_NETWORK_ADAPTER = 512,
    DPACK_WIN_SHOW_CONFIG = 256,
    DPACK_WIN_TIMESTAMP_IN_LOG = 128,
    DPACK_WIN_OVERWRITE_DATA_FOLDER = 64,
    DPACK_WIN_NO_SMALL_PLOT = 32,
    DPACK_WIN_SMALL_PLOT = 16
  }

  public enum MessageBoxPromptResult
  {
    NONE = 0,
    OK = 1,
    NO = 2,
    CANCEL = 3,
  }

  /// <summary>
  /// Uses the same numbers as MessageBoxPromptResult for OK and CANCEL and leaves 2 unnamed, so
  /// casting NO across gives an unnamed 2.
  /// </summary>
  public enum MessageBoxPromptResultOkCancel
  {
    NONE = 0,
    OK = 1,
    CANCEL = 3,
  }

  /// <summary>
  /// CONTINUE_WITH_IGNORE takes 2, the number NO holds in MessageBoxPromptResult.
  /// </summary>
  public enum MessageBoxPromptResultQuitContinue
  {
    NONE = 0,
    CONTINUE = 1,
    CONTINUE_WITH_IGNORE = 2,
    QUIT = 3,
  }

  public enum NewTempFolderReason
  {
    DPACK_TEMP_UNABLE_TO_CREATE_TEMP_FILE = 1,
    DPACK_TEMP_NOT_ENOUGH_TEMP_SPACE = 2,
  }

  public enum TargetManagerErrorType
  {
    DPACK_ERROR_INVALID_TARGET_LIST_FILE_FORMAT = 1,
    DPACK_ERROR_TARGET_LIST_DOES_NOT_CONTAIN_ANY_TARGETS = 2,
    DPACK_ERROR_TARGET_LIST_HAS_NO_VALID_TARGETS = 3,
    DPACK_ERROR_INVALID_CONFIGURATION_XML_FILE = 4,
    DPACK_ERROR_FAILED_TO_OPEN_PLOG = 5,
  }

  /// <summary>
  /// Not marked [Flags]; USE_LEGACY_SSH_ALGORITHMS is the only non-zero member.
  /// </summary>
  public enum RemoteTargetOptions
  {
    NO_FLAGS = 0,
    USE_LEGACY_SSH_ALGORITHMS = 1,
  }

  /// <summary>
  /// Failures take 0 through 3 and success is 4, so a default value reads as
  /// DPACK_VMWARE_SSL_FAILED and success must be tested against DPACK_VMWARE_SSL_SUCCESS, not zero.
  /// </summary>
  public enum TargetManagerVmwareSetCertFromFilenamesResult
  {
    DPACK_VMWARE_SSL_FAILED = 0,
    DPACK_VMWARE_SSL_FAILED_TO_PARSE = 1,
    DPACK_VMWARE_SSL_FAILED_NEED_PUBLIC = 2,
    DPACK_VMWARE_SSL_FAILED_NEED_PRIVATE = 3,
    DPACK_VMWARE_SSL_SUCCESS = 4
  }

  public enum TargetProtocol
  {
    NONE = 0,
    PLOG_ADD_TARGET_WMI = 1,
    PLOG_ADD_TARGET_SSH = 2,
    PLOG_ADD_TARGET_VMWARE = 3,
    PLOG_TARGET_PDH = 4,
    PLOG_TARGET_TEST = 5,
    PLOG_TARGET_XTREMIO = 6,
    PLOG_TARGET_UNITY = 7,
    PLOG_TARGET_ISILON = 8,
    PLOG_TARGET_VNX = 9,
    PLOG_TARGET_VMAX1_2 = 10,
    PLOG_TARGET_VMAX3 = 11,
    PLOG_TARGET_AVAMAR = 13,
    PLOG_TARGET_NETWORKER = 14,
    PLOG_TARGET_NETBACKUP = 15,
    PLOG_TARGET_DATADOMAIN = 16,
    PLOG_TARGET_NETAPP = 17,
    PLOG_TARGET_COMMVAULT = 18,
    PLOG_TARGET_TSM = 19,
    PLOG_TARGET_VEEAM = 20,
  }

  public enum TargetProtocolType
  {
    TARGET_WMI = 1,
    TARGET_SSH = 2,
    TARGET_VMWARE = 3,
    TARGET_PDH = 4,
    TARGET_TEST = 5,
    TARGET_XTREMIO = 6,
    TARGET_UNITY = 7,
    TARGET_ISILON = 8,
    TARGET_VNX = 9,
    TARGET_VMAX1_2 = 10,
    TARGET_VMAX3 = 11,
    TARGET_AVAMAR = 13,
    TARGET_NETWORKER = 14,
    TARGET_NETBACKUP = 15,
    TARGET_DATADOMAIN = 16,
    TARGET_NETAPP = 17,
    TARGET_COMMVAULT = 18,
    TARGET_TSM = 19,
    TARGET_VEEAM = 20,
  }

  /// <summary>
  /// TARGET_CONNECTED is 0, so an unset TargetStatus reads as connected.
  /// </summary>
  public enum TargetStatus
  {
    TARGET_CONNECTED = 0,
    TARGET_ERROR = 1,
    TARGET_COMMUNICATION_ERROR = 2,
  }

  /// <summary>
  /// OK is 0 and therefore the default; errors count up from 1.
  /// </summary>
  public enum UploadWebApiCompleteStatus
  {
    OK = 0,
    ERROR = 1,
    CANCELLED = 2,
  }

  public enum WebServiceStatus
  {
    WEBSERVICE_NOT_USED = 0,
    WEBSERVICE_CONNECTED = 1,
    WEBSERVICE_DROPPED = 2,
  }
}
