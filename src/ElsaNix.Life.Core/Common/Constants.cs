namespace ElsaNix.Life.Core.Common
{
  /// <summary>
  /// HistoryUrl and SessionFilePattern are composite format strings, each with exactly one {0}
  /// placeholder to fill. Each AppCenter key ends with ';', matching the "platform=secret;" form
  /// that AppCenter.Start accepts, so the two can be joined directly into one string. Messages
  /// holds user-visible Russian text; Images holds image file names.
  /// </summary>
  public static class Constants
  {
    /// <summary>
    /// service message parameter name
    /// </summary>
    public const string ServiceMessageParameterName = "message";
    /// <summary>
    /// The ble device reconnect delay
    /// </summary>
    public const int BleDeviceReconnectDelay = 100;
    /// <summary>
    /// The session folder
    /// </summary>
    public const string SessionFolder = "SmartLampSessions";
    /// <summary>
    /// The session file pattern
    /// </summary>
    public const string SessionFilePattern = "SmartLampSession_{0}_";
    /// <summary>
    /// The session service notification identifier
    /// </summary>
    public const int ElsaNixLifeServiceNotificationId = 10000;
    /// <summary>
    /// The history URL
    /// </summary>
    public const string HistoryUrl = "https://history.example/mobileview/#/user/{0}";
    /// <summary>
    /// The RR interval window
    /// </summary>
    public const int RrIntervalWindow = 3;
    /// <summary>
    /// IOS AppCenter key
    /// </summary>
    public const string AppCenterIOSKey = "ios=APP_CENTER_IOS_KEY;";
    /// <summary>
    /// Android AppCenter key
    /// </summary>
    public const string AppCenterAndroidKey = "android=APP_CENTER_ANDROID_KEY;";
    /// <summary>
    /// The university URL
    /// </summary>
    public const string UniversityUrl = "https://sso.example";
    /// <summary>
    /// upload messages URL
    /// </summary>
    public const string UploadUrl = "https://upload.example/api/v1";
    /// <summary>
    /// Messages values
    /// </summary>
    public class Messages
    {
      /// <summary>
      /// The bluetooth is not working please turn on bluetooth and try again
      /// </summary>
      public const string BluetoothIsNotWorkingPleaseTurnOnBluetoothAndTryAgain = "Bluetooth не работает. Пожалуйста, вклдчите Bluetooth и попробуйте еще раз.";
      /// <summary>
      /// The main window title
      /// </summary>
      public const string MainTitle = "Измерение";
      /// <summary>
      /// The settings window title
      /// </summary>
      public const string SettingsTitle = "Настройки";
      /// <summary>
      /// The history window title
      /// </summary>
      public const string HistoryTitle = "История";
      /// <summary>
      /// The heart rate device selector window title
      /// </summary>
      public const string HeartRateDeviceSelectorTitle = "Выбор Датчика";
      /// <summary>
      /// The bluetooth is not supported
      /// </summary>
      public const string BluetoothIsNotSupported = "Bluetooth не поддерживается";
      /// <summary>
      /// The bluetooth is off
      /// </summary>
      public const string BluetoothIsOff = "Bluetooth выключен";
    }

    /// <summary>
    /// Image file names.
    /// </summary>
    public class Images
    {
      /// <summary>
      /// The main page icon
      /// </summary>
      public const string HouseOutline = "house_outline.png";
      /// <summary>
      /// The settings page icon
      /// </summary>
      public const string Settings = "settings.png";
      /// <summary>
      /// The history page icon
      /// </summary>
      public const string MedicalHistory = "medical_history.png";
    }
  }
}
