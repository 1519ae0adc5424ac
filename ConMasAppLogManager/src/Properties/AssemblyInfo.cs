// log4net の設定はアプリケーション構成ファイル (ConMasAppLogManager.exe.config) の log4net セクションから読み込む
[assembly: log4net.Config.XmlConfigurator(Watch = true)]
