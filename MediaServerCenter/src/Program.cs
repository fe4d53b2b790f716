/*
 * Starts the app. It creates the shared Public Documents folders, allows one running copy through
 * a named mutex, checks the installed USB service and its process, and prepares the settings INI.
 * It then picks a debug output mode, builds the main DockForm, checks its virtual hub and makes
 * sure the IP record file exists before running the form's message loop. Each failed check shows
 * an error dialog and returns before Application.Run. UserDocPath must be set before the settings
 * and debug-log steps, which build their paths from it.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.IO;
using System.Threading;

namespace MediaServerCenter
{
    static class Program
    {
      private const int MY_CODE_PAGE = 437;
      private const uint GENERIC_WRITE = 0x40000000;
      private const uint FILE_SHARE_WRITE = 0x00000002;
      private const uint OPEN_EXISTING = 0x00000003;

      public static DockForm DkForm;
      public static MLDockLib.DebugConsole writer;

      
      [DllImport("user32", EntryPoint = "ShowWindow")]
      public static extern int ShowWindow(int hwnd, int nCmdShow);
      [DllImport("user32.dll", EntryPoint = "FindWindow")]
      public static extern IntPtr FindWindow(string strclassName, string strWindowName);

      [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
      static extern int AllocConsole();
      [DllImport("Kernel32")]
      public static extern void FreeConsole();
      [DllImport("kernel32.dll", SetLastError = true)]
      static extern IntPtr CreateFile(

      string lpFileName,
      [MarshalAs(UnmanagedType.U4)]
          uint dwDesiredAccess,
          [MarshalAs(UnmanagedType.U4)]
          uint dwShareMode,
          uint lpSecurityAttributes,
          [MarshalAs(UnmanagedType.U4)]
          uint dwCreationDisposition,
          [MarshalAs(UnmanagedType.U4)]
          uint dwFlagsAndAttributes,
          uint hTemplateFile
      );
     
      private const uint StdOutputHandle = 0xFFFFFFF5;

      [DllImport("kernel32.dll")]
      static extern IntPtr GetStdHandle(uint nStdHandle);

      [DllImport("kernel32.dll")]
      static extern void SetStdHandle(uint nStdHandle, IntPtr handle);

      // 定義Debuglog檔名 Debuglog_yyyyMMddHHmmss.bin
      static string DebugfileName = "Debuglog_" + DateTime.Now.ToString("u")
                                          .Replace(":", "").Replace(" ", "").Replace("-", "").Replace("Z", "")
                                          + ".bin";

        public static string UserDocPath { get; private set; }

        public static string IPRecordPath { get; private set; }


        public static bool isSetOutput = false;
    [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

      // Path of CKVM and IPRecord
      SetDirPath();
      SetIPRecordDirPath();

      // The mutex is named after the product, so isFirst is false when a mutex of that name
      // already exists; the handle stays open until Application.Run returns and the using block
      // disposes it.
      using (Mutex mutex = new Mutex(false, Application.ProductName, out bool isFirst))
      {
        if (isFirst)
        {
          // Even when this process created the mutex, another process with the same name makes it
          // bring that copy's window forward and exit instead of starting again.
          if (Process.GetProcessesByName(Application.ProductName).ToList().Count > 1)
          {
            int hwnd = MLDockLib.SetupIni.GetFormHwnd();
            // In Win32 ShowWindow, 2 shows a window minimized and 1 shows it normally, so the
            // window at the stored handle is minimized and then restored.
            ShowWindow(hwnd, 2);
            ShowWindow(hwnd, 1);
            return;
          }

          if (!File.Exists(MLUSBService.CUSBService.APPPath + MLUSBService.CUSBService.exefileName))
          {
            MLDockLib.MessageForm.Show("Incorrect installation", "Please uninstall the App, restart the computer and \ninstall this App again\n\n(Error code: 0x0001)", MLDockLib.MessageForm.MsgType.Error, false);
            return;
          }

          if (!MLUSBService.CUSBService.checkServiceProcess())
          {
            MLDockLib.MessageForm.Show("An Unexpected error has occurred!!", "Please restart the computer.\nIf this still occurs after reboot, reinstall this App!\n\n(Error code: 0x0002)", MLDockLib.MessageForm.MsgType.Error, false);
            return;
          }

          // Sets SetupIni.Fullfilepath under UserDocPath and makes sure the file exists before the
          // debug mode is read and the DockForm is built.
          if (!SettingDirPathCheck()) // 建立設定檔於公用路徑
          {
            MLDockLib.MessageForm.Show("An Unexpected error has occurred!!",
              "Please check setting file at the Public docoumnet", MLDockLib.MessageForm.MsgType.Error, false);
            return;
          }
          SetDebugMode(); // 進入Debug模式                                                 
          DkForm = new DockForm();

          if (!DkForm.mDockManagement.CheckMLHub())
          {
            MLDockLib.MessageForm.Show("Virtual USB Hub fail!", "Please restart the computer.\nIf this still occurs after reboot, reinstall this App!\n\n(Error code: 0x0003)", MLDockLib.MessageForm.MsgType.Error, false);
            return;
          }

          if (!CableDockIP_RecordDirPathCheck()) // 建立記錄IP檔案
          {
            MLDockLib.MessageForm.Show("An Unexpected error has occurred!!",
              "Please check Cable Dock IP Record", MLDockLib.MessageForm.MsgType.Error, false);
            return;
          }

          // Blocks until the main form closes; only then does the using block release the mutex
          // and the final line print.
          Application.Run(DkForm);
        }
        else
        {
          MLDockLib.MessageForm.Show("Duplicate App opened", "Other similar application is opened", MLDockLib.MessageForm.MsgType.Error, false);
        }
      }

      Console.WriteLine("End of WiFiDock Console");
    }
    private static void SetDebugMode()
    {
      // D1 opens a new console window, D2 sends all Console output to a log file in UserDocPath,
      // and any other value leaves output as it is.
      switch (MLDockLib.SetupIni.GetDebugMode())
      {
        case "D1":
          CreateConsole();
          Console.WriteLine("Open Console Form");
          break;

        case "D2":
          // The directory is prefixed onto the name built when the class was initialized; the
          // timestamp has one-second resolution, so a file left by a start in the same second is
          // deleted first.
          DebugfileName = UserDocPath + "\\" + DebugfileName;
          if (File.Exists(DebugfileName))
          {
            File.Delete(DebugfileName);
          }
          writer = new MLDockLib.DebugConsole(DebugfileName);
          // From here on, every Console.WriteLine in the app, the dialog's included, goes to the
          // file; isSetOutput records this publicly.
          Console.SetOut(writer);
          isSetOutput = true;
          Console.WriteLine("Record console output");
          writer.AutoFlush = true;

          break;

        default:
          Console.WriteLine("Normal output console");
          break;
      }
    }
   

    private static void SetDirPath()
    {
      // The folder is named after the product inside the common Documents folder for all users, so
      // the settings are shared across accounts.
      UserDocPath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments) 
        + "\\" + Application.ProductName;
      Console.WriteLine(UserDocPath);
      // 找電腦裡是否有此application相關檔案
      if (Directory.Exists(UserDocPath) == false)
      {
        Directory.CreateDirectory(UserDocPath);
      }
      else
      {
        Console.WriteLine(Application.ProductName + "dir exists, no need to create");
      }
    }
    private static bool SettingDirPathCheck()
    {
      MLDockLib.SetupIni.Fullfilepath = UserDocPath + "\\" + MLDockLib.SetupIni.filename;
      var pathFilename = MLDockLib.SetupIni.Fullfilepath;

      bool isCreateFile = true;


      // An existing file is kept only when its stored version matches Application.ProductVersion;
      // otherwise it is deleted and rewritten from the embedded Setting resource, which drops any
      // earlier edits.
      if (File.Exists(pathFilename))
      {
        if (MLDockLib.SetupIni.BoolCheckAppVersion(Application.ProductVersion) == false) // 不相同版本必須要建立新檔案
        {
          File.Delete(pathFilename);
          Console.WriteLine("The version of setting file is different!! Deleting the exist file...");
        }
        else
        {
          Console.WriteLine("Not Need to create setting file");
          isCreateFile = false;
        }
      }

      if (isCreateFile)
      {
        using (FileStream fs = File.Create(pathFilename))
        {
          string setting_content = MediaServerCenter.Properties.Resources.Setting;

          AddText(fs, setting_content);
          fs.Close();
        }
      }

      // Success is judged only by whether the file exists afterwards; the written content is not
      // checked.
      return File.Exists(pathFilename);
    }

    private static void SetIPRecordDirPath()
    {
      IPRecordPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments)
                     + "\\CKVM_IPRecord";
      Console.WriteLine(IPRecordPath);
      // 找電腦裡是否有此application相關檔案
      if (Directory.Exists(IPRecordPath) == false)
      {
        Directory.CreateDirectory(IPRecordPath);
      }
      else
      {
        Console.WriteLine("CableDockIPRecord dir exists, no need to create");
      }
    }

    private static bool CableDockIP_RecordDirPathCheck()
    {
      // The path comes from SetupIni and is not built from IPRecordPath here; an existing file is
      // left untouched, and a new one starts with only the [IPConnected] section header.
      String pathFilename = MLDockLib.SetupIni.IPRecordfilepath;

      bool isCreateFile = true;

      if (File.Exists(pathFilename))
      {
        isCreateFile = false;
      }

      if (isCreateFile)
      {
        using (FileStream fs = File.Create(pathFilename))
        {
          string setting_content = "[IPConnected]";

          AddText(fs, setting_content);
          fs.Close();
        }
      }
      return File.Exists(pathFilename);
    }

    static void AddText(FileStream fs, string value)
    {
      // With the true flag, UTF8Encoding offers a byte-order mark only through GetPreamble;
      // GetBytes returns the encoded text alone, so no mark is written.
      byte[] info = new System.Text.UTF8Encoding(true).GetBytes(value);
      fs.Write(info, 0, info.Length);
    }
    public static void CreateConsole()
    {
      AllocConsole();
      // CONOUT$ opens the newly allocated console's screen buffer for writing, whatever the
      // process's standard output handle points to.
      IntPtr stdHandle = CreateFile("CONOUT$", GENERIC_WRITE, FILE_SHARE_WRITE, 0, OPEN_EXISTING, 0, 0);
      // The true flag gives the SafeFileHandle ownership, so the native handle is released when
      // the wrapper is closed.
      SafeFileHandle safeFileHandle = new SafeFileHandle(stdHandle, true);
      FileStream fileStream = new FileStream(safeFileHandle, FileAccess.Write);
      System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(MY_CODE_PAGE);
      StreamWriter standardOutput = new StreamWriter(fileStream, encoding);
      // AutoFlush makes each write appear in the window at once, with no text left waiting in the
      // buffer.
      standardOutput.AutoFlush = true;


      Console.SetOut(standardOutput);
      Console.Write("This will show up in the Console window.");
    }
  }
}
