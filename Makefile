# Builds the library, the stand-ins in stubs/, the example and the tests; `make test` runs the tests.
NATIVE = stubs/native/bin
TESTS = tests/MinoTia.Imaging.Tests/bin/Debug/net48
EXAMPLE = examples/ScanExample/bin/Debug/net48
RUN = LD_LIBRARY_PATH=$(CURDIR)/$(NATIVE) MONO_IOMAP=all
PAGES = $(CURDIR)/examples/page1.bmp:$(CURDIR)/examples/page2.bmp

.PHONY: all test run

all: $(NATIVE)/libwin32stub.so $(NATIVE)/libtwain_32.so
	dotnet build examples/ScanExample/ScanExample.csproj
	dotnet build tests/MinoTia.Imaging.Tests/MinoTia.Imaging.Tests.csproj

$(NATIVE)/libwin32stub.so: stubs/native/win32stub.c
	mkdir -p $(NATIVE)
	gcc -shared -fPIC -O2 -Wall -o $@ $< -lgdiplus

$(NATIVE)/libtwain_32.so: stubs/native/twain32stub.c $(NATIVE)/libwin32stub.so
	gcc -shared -fPIC -O2 -Wall -o $@ $< -L$(NATIVE) -lwin32stub -Wl,-rpath,'$$ORIGIN'

test: all
	$(RUN) xvfb-run -a mono $(TESTS)/runner/xunit.console.exe $(TESTS)/MinoTia.Imaging.Tests.dll

examples/page%.bmp:
	convert -size 320x240 xc:white -fill 'rgb(200,30,30)' -draw 'rectangle 20,20 $*00,120' -type TrueColor BMP3:$@

run: all examples/page1.bmp examples/page2.bmp
	$(RUN) TWAIN_PAGES=$(PAGES) mono $(EXAMPLE)/ScanExample.exe $(OUT)
