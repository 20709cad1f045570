using System;
using System.Windows;

namespace WbLinkInterfaceNet8
{
    /// <summary>
    /// App.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // Base startup runs before logging, so StartupUri opens the main window.
            base.OnStartup(e);

            // 로그 파일 경로
            string logFilePath = AppDomain.CurrentDomain.BaseDirectory + "\\logFile.txt";

            // 로그 파일 초기화
            if (System.IO.File.Exists(logFilePath))
            {
                // Deleting first, then appending, leaves only this session's entries; the file is
                // cleared once per launch, so earlier runs' logs are lost.
                System.IO.File.Delete(logFilePath);
            }

            // 시작 로그 기록
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(logFilePath, true))
            {
                sw.WriteLine($"{DateTime.Now}: Application started.");
            }
        }
    }
}
