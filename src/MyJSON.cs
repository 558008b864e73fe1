// MyJSON is LitJson under another name: its callers use LitJson's API and LitJsonExtensions.
global using MyJSON = LitJson;
