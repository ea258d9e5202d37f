#!/usr/bin/env python3
"""Makes Resource.designer.cs the way the Xamarin.Android build does: copies Resources/ with
lower-case file names (.axml as .xml), lets Debian's aapt give the ids (R.java), and writes them
as the C# class Resource, with each file resource under its own file name's casing.
Usage: GenerateResource.py OUTPUT_FOLDER"""
import os, re, shutil, subprocess, sys

here = os.path.dirname(os.path.abspath(__file__))
out = os.path.abspath(sys.argv[1])
res = os.path.join(out, "res")
shutil.rmtree(res, ignore_errors=True)
names = {}
for folder, _, files in os.walk(os.path.join(here, "Resources")):
    for name in files:
        base, ext = os.path.splitext(name)
        names[base.lower()] = base
        target = os.path.join(res, os.path.relpath(folder, os.path.join(here, "Resources")))
        os.makedirs(target, exist_ok=True)
        shutil.copy(os.path.join(folder, name), os.path.join(target, base.lower() + (".xml" if ext == ".axml" else ext)))

subprocess.run(["aapt", "package", "-f", "-m", "-J", out, "-M", os.path.join(here, "Properties", "AndroidManifest.xml"),
                "-S", res, "-I", "/usr/share/android-framework-res/framework-res.apk"], check=True)
java = open(next(os.path.join(d, "R.java") for d, _, f in os.walk(out) if "R.java" in f)).read()

lines = ["// Generated from Resources/ by GenerateResource.py through aapt.", "namespace MyZenbevan.Droid", "{",
         "    public partial class Resource", "    {"]
for kind, body in re.findall(r"public static final class (\w+) \{(.*?)\}", java, re.S):
    lines.append("        public static class " + kind[0].upper() + kind[1:])
    lines.append("        {")
    for name, value in re.findall(r"int (\w+)=(0x[0-9a-f]+);", body):
        lines.append("            public const int " + (names.get(name, name) if kind in ("layout", "drawable") else name) + " = " + value + ";")
    lines.append("        }")
lines += ["    }", "}", ""]
open(os.path.join(out, "Resource.designer.cs"), "w").write("\n".join(lines))
