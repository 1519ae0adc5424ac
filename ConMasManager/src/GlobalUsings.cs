// 画面・リポジトリは文言を IRResources.IRResource.xxx と書いている
global using IRResources = Wellarix.BrilaTra.Properties.IRResources;
