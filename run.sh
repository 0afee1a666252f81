#!/usr/bin/env bash
# The project's commands:
#   ./run.sh test                 build everything, run all tests under Xvfb, print "N passed, N failed"
#   ./run.sh plugin               start the PlugIn (starts the Ralneren host stand-in first when it isn't running)
#   ./run.sh comparer ARGS...     build, then run the DB structure comparer (part 001) with ARGS
#   ./run.sh catalogue FILE       build, then make a new, empty catalogue FILE from Database/Catalogue.sql
#   ./run.sh example CATALOGUE OUTDIR   build, then export CATALOGUE's photometries (LDT, IES) into OUTDIR and show an article's additional infos
set -uo pipefail
cd "$(dirname "$0")"

build() {
    dotnet build Catalogue.slnx -c Debug -nologo -v q || exit 1
    mkdir -p stubs/Ralneren/Host/bin
    cc -O2 -o stubs/Ralneren/Host/bin/Ralneren stubs/Ralneren/Host/Ralneren.c || exit 1
}

case "${1:-}" in
    test)
        build
        packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
        runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
        out=$(mktemp)
        xvfb-run -a mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow -noappdomain -parallel none 2>&1 | tee "$out"
        summary=$(grep -E "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+" "$out" | tail -1)
        rm -f "$out"
        total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
        errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
        failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
        skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
        if [ -z "$summary" ]; then echo "0 passed, 1 failed"; exit 1; fi
        failed=$((failed + errors))
        echo "$((total - failed - skipped)) passed, $failed failed"
        [ "$failed" -eq 0 ] && [ "$total" -gt 0 ]
        ;;
    plugin)
        build
        pgrep -x Ralneren >/dev/null || (stubs/Ralneren/Host/bin/Ralneren &)
        exec mono 007_PlugIn/bin/Debug/net48/PlugIn.exe
        ;;
    comparer)
        build
        shift
        program="$PWD/001_DBStructureComparerProgram/bin/Debug/net48/DBStructureComparerProgram.exe"
        cd "$OLDPWD" && exec mono "$program" "$@"
        ;;
    catalogue)
        [ $# -eq 2 ] || { echo "usage: ./run.sh catalogue FILE" >&2; exit 2; }
        case "$2" in /*) target="$2" ;; *) target="$OLDPWD/$2" ;; esac
        [ -e "$target" ] && { echo "$target exists already" >&2; exit 1; }
        build
        # the tests' TestCatalogue makes it: each statement through the Jet stand-in, then DBA.ImportEnums
        # (csharp itself ends with 0 after an exception: a failure ends with 1 here)
        csharp -r:tests/bin/Debug/net48/Tests.dll -r:tests/bin/Debug/net48/Catalogue.dll \
            -e "try { Console.WriteLine(Tests.TestCatalogue.Create(\"$target\", true)); } catch (Exception e) { Console.Error.WriteLine(e); Environment.Exit(1); }"
        ;;
    example)
        [ $# -eq 3 ] || { echo "usage: ./run.sh example CATALOGUE OUTDIR" >&2; exit 2; }
        case "$2" in /*) catalogue="$2" ;; *) catalogue="$OLDPWD/$2" ;; esac
        case "$3" in /*) outdir="$3" ;; *) outdir="$OLDPWD/$3" ;; esac
        build
        exec mono examples/bin/Debug/net48/Example.exe "$catalogue" "$outdir"
        ;;
    *)
        sed -n '2,7p' "$0"; exit 2
        ;;
esac
