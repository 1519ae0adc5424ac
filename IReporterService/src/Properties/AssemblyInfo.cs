// log4net の設定はアプリケーション構成ファイル (IReporterService.exe.config) の log4net セクションから読み込む
[assembly: log4net.Config.XmlConfigurator(Watch = true)]
