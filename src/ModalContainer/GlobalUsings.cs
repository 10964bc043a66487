global using Microsoft.AspNetCore.Components.Web;
