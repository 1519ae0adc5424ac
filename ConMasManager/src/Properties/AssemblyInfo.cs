// log4net は Web.config の log4net セクションで設定する
[assembly: log4net.Config.XmlConfigurator(Watch = true)]
